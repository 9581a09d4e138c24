/*
 * Shows a count as ball icons: showNum lights the first num entries of m_ballObjs and hides the
 * rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxView : MonoBehaviour
{
	public Transform[] m_ballObjs;
	public Text m_txt;
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// A count at or above the length lights all of them; zero or negative lights none; 2 of 5
	/// lights indices 0 and 1.
	/// </summary>
	public void showNum(int num){
		if(num >= m_ballObjs.Length){
			for(int i = 0;i < m_ballObjs.Length;i++)
				m_ballObjs[i].gameObject.SetActive(true);
		}
		else{
			for(int i = 0;i < m_ballObjs.Length;i++)
				m_ballObjs[i].gameObject.SetActive(false);
			for(int j = 0;j < num;j++)
				m_ballObjs[j].gameObject.SetActive(true);
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
