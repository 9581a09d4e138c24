using UnityEngine;

public class ColorTrapView : MonoBehaviour {
	public int m_colorLv;
	// Use this for initialization
	void Start () {
		// Runs once at Start, so children added later keep their own colour level.
		TrapView[] traps = GetComponentsInChildren<TrapView>();
		for(int i = 0;i < traps.Length;i++)
			traps[i].m_colorLv = m_colorLv;
		STrapGroupView[] strapGroups = GetComponentsInChildren<STrapGroupView>();
		for(int i = 0;i < strapGroups.Length;i++)
			strapGroups[i].m_colorLv = m_colorLv;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
