/*
 * Creates one non-looping AudioSource at full volume for each assigned clip in Awake, indexed by
 * clip name, where the first clip with a given name wins. Playback uses a name, or
 * DalnetraTool.PickOne over all sources when no name is given. The source last played is
 * remembered so Stop_Sound can stop it.
 */
using UnityEngine;
using System.Collections.Generic;

public class cAudioController : MonoBehaviour {

	public AudioClip[] SoundClip;
	
	private AudioSource[] m_SoundSource_Array;
	
	private Dictionary<string ,AudioSource> m_SoundSource_Dic;
	
	void Awake () {
		
		m_SoundSource_Array = new AudioSource[SoundClip.Length];
		m_SoundSource_Dic = new Dictionary<string, AudioSource>();
		
		for (int i = 0; i < m_SoundSource_Array.Length; i ++) {
			
			m_SoundSource_Array[i] = gameObject.AddComponent<AudioSource>();
			
			m_SoundSource_Array[i].clip = SoundClip[i];
			m_SoundSource_Array[i].loop = false;
			m_SoundSource_Array[i].playOnAwake = false;
			m_SoundSource_Array[i].volume = 1;
			
			if(!m_SoundSource_Dic.ContainsKey(SoundClip[i].name)){
				m_SoundSource_Dic.Add(SoundClip[i].name,m_SoundSource_Array[i]);
			}
			
		}
	}

	//已经异化为播放音效用的
	AudioSource m_CurrentSound;
	/// <summary>
	/// Returns false for an unknown name, for no sources or for a null pick. The loop and volume
	/// settings stay on that source for later plays.
	/// </summary>
	public bool PlaySound(string audioName=null, bool loop = false ,float volume = 1){
		
		if(string.IsNullOrEmpty(audioName)){
			if(m_SoundSource_Array ==null || m_SoundSource_Array.Length < 1){
				return false;
			}
			m_CurrentSound = DalnetraTool.PickOne(m_SoundSource_Array, null);
		}else{
			if(!m_SoundSource_Dic.ContainsKey(audioName)){
				return false;
			}
			m_CurrentSound = m_SoundSource_Dic[audioName];
		}
		
		if(m_CurrentSound == null){
			return false;
		}
		m_CurrentSound.loop = loop;
		m_CurrentSound.volume = volume ;
		m_CurrentSound.Play();
		return true;
	}
	public void Stop_Sound ()
	{
		if(m_CurrentSound != null){
			m_CurrentSound.Stop();
		}
	}
}
