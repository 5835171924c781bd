/*
 * Rotates the object every frame to face along the main camera, either fully or only around the
 * vertical axis.
 */
using UnityEngine;
[AddComponentMenu ("DALNETRA/BillBoard")]
public class cBillBoard : MonoBehaviour {
    protected Camera m_Camera;
    public BillBoardType BillBoardType = BillBoardType.XZ_Plan;
    protected virtual void Awake()
    {
        m_Camera = Camera.main;
    }
    void Update()
    {
        if (BillBoardType == BillBoardType.Camera_Object)
        {
            // Copies the camera's orientation in full.
            transform.rotation = Quaternion.LookRotation(m_Camera.transform.forward, m_Camera.transform.up);
        }
        else if (BillBoardType == BillBoardType.XZ_Plan)
        {
            // Uses only the horizontal part of the camera's forward and keeps world up, so the
            // object turns around Y and stays upright.
            transform.rotation = Quaternion.LookRotation(new Vector3(m_Camera.transform.forward.x, 0, m_Camera.transform.forward.z), Vector3.up);
        }
    }

}
