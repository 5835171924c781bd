/*
 * When a collider enters this trigger, its cRawFood data, if any, spawns an effect, queues its
 * product prefabs on the parent's cProcessor and passes a trash tag to cSkull; the entering object
 * is destroyed either way.
 */
using UnityEngine;

public class cFoodInput : MonoBehaviour 
{
    cProcessor m_Processor;

    private void Awake()
    {
        m_Processor = transform.parent.GetComponent<cProcessor>();
    } 

    private void OnTriggerEnter(Collider other)
    {
        cRawFood raw_food = other.GetComponent<cRawFood>();

        if (raw_food)
        {
            if (raw_food.Meat_Effect_Prefab)
            {
                Instantiate(raw_food.Meat_Effect_Prefab, transform.position, Quaternion.identity); 
            }

            if (raw_food.Product_Prefab != null && raw_food.Product_Prefab.Length > 0)
            {
                m_Processor.Add_Produce(raw_food.Product_Prefab);
            }

            if (raw_food.Trash_Word_Tag != null && raw_food.Trash_Word_Tag.Length > 0)
            {
                cSkull.Skull_Processor_Trash(DalnetraTool.PickOne(raw_food.Trash_Word_Tag, null));
            }
        }

        // This runs for every entering object, including ones that carry no cRawFood.
        Destroy(other.gameObject);
    }

}
