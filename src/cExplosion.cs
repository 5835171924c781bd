using UnityEngine;

/// <summary>
/// Explosion
/// Owner: Shell for exploding. Stand alone is ok too.
/// Tip: Apply to explosion, self-destroy.
///
/// </summary>

public class cExplosion : cBasic {

    /// <summary>
    /// Zero or less keeps the object alive; otherwise it destroys itself after this many seconds.
    /// </summary>
    public float Self_Destroy_Time = 5; //Lifetime for original object
	
	public int Exp_Damage;
	public float Exp_Range = 1.0f;
	public float Exp_Force;
	
	public AudioClip[] Exp_Sound_Array; //Explosion sound
	
	protected override void Start()
	{
        base.Start();

		if( Exp_Sound_Array != null && Exp_Sound_Array.Length > 0 )
		{
            audio.clip = DalnetraTool.PickOne( Exp_Sound_Array );
            audio.Play();
		}
		
		//Set self destroy
		if( Self_Destroy_Time > 0 ) DestroyTime( Self_Destroy_Time );
		
		//Start Exp
		Exp();
	}
	/// <summary>
	/// Hook for subclasses. It runs once at the end of Start, after the sound and the self-destroy
	/// timer are set.
	/// </summary>
	protected virtual void Exp(){}
}
