/// <summary>
/// The pig's left eye: a hit on it while it is open hurts the head's left eye. The head's left
/// phase opens it again.
/// </summary>
public class cEye_Left : cPig_Eye
{
	protected override void Hurt(int damage)
	{
		m_Head.Left_Hurt(damage);
	}
}
