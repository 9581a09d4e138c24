using UnityEngine;

public class SysView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Pauses physics and tweens that use scaled time while the panel is open.
    /// </summary>
    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void clickClose()
    {
        gameObject.SetActive(false);
    }
}
