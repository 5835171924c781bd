/*
 * Drives background music on the object's AudioSource. Whenever nothing is playing, it waits
 * Dwell_Time and then starts a clip. That clip is the default one when its Clip is set, otherwise
 * one chosen from Data_Array by DalnetraTool.PickOne with the avoid list. With Never_End false it
 * starts only once. Volume is the clip's volume times GM.BGM_Volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class cBGM : MonoBehaviour {

	
	[System.Serializable]
	public class Clip_Data
	{
		public AudioClip Clip;
		public float Volume = 0.5f;
		
	}
	
	private bool m_bDone = false;
	
	public float Dwell_Time = 0.0f;//播放前的间隔时间
	private float m_fTimer;//计时器
	
	private List<int> m_Avoid_List;//避免重复的index列表
	
	public bool Never_End = true;//表示不出问题的情况下它永远在播放，播完了会重几
	public int Avoid_Num = 2;//不可以回避的前几个数
	
	public Clip_Data Deault_Clip_Data;//默认数据
	
	public Clip_Data[] Data_Array;//其他数据
	private Clip_Data m_Current_Clip_Data;
	
	void Awake () {
		m_Avoid_List = new List<int>();
		// Fills the avoid list with Avoid_Num placeholders of -1 for PickOne.
		for (int i = 0; i < Avoid_Num; i ++) {
			m_Avoid_List.Add(-1);
		}
	}

	// Update is called once per frame
	void Update () {
		
		// The timer only advances while silent, so each new clip waits a full Dwell_Time after the
		// previous one ends.
		if(!audio.isPlaying && !m_bDone){
			
			m_fTimer += Time.deltaTime;
			
			if(m_fTimer>=Dwell_Time ){
				
				Play_BGM();
				//计时器重制
				m_fTimer = 0;
				
				if(!Never_End){
					//如果不是觉得永远播放，就关闭掉他
					m_bDone = true;
				}
				
			}
		}
	}
	private void Play_BGM(){
		//使用哪段bgm一开始就已经选择好了，如果不是默认bgm的话就随机选择吧
		if(Deault_Clip_Data.Clip != null ){
			m_Current_Clip_Data = Deault_Clip_Data;
		}else if(Data_Array != null && Data_Array.Length >0 ){
			
			m_Current_Clip_Data = DalnetraTool.PickOne(Data_Array, m_Avoid_List);
		}
		
		if( m_Current_Clip_Data != null){
			//资源存在
			audio.clip = m_Current_Clip_Data.Clip;
			audio.volume = m_Current_Clip_Data.Volume * GM.BGM_Volume;
			//下面总是播放哦 
			audio.Play();
		}
	}
	
	/// <summary>
	/// Reapplies GM.BGM_Volume to the playing clip, for example after that setting changes.
	/// </summary>
	public void Reset_Volume(){
		if(m_Current_Clip_Data != null){
			audio.volume = m_Current_Clip_Data.Volume * GM.BGM_Volume;
		}
	}
}
