/*
 * Acts as a trigger that removes trap pieces on contact. Objects tagged trap or bump stop
 * colliding, freeze, shrink to nothing over 2 seconds and are then deactivated, while their
 * TrapView is marked gone at once; strap pieces are deactivated straight away and their whole
 * STrapGroupView is marked gone. TrapGroupView reads these flags to end the round.
 */
using DG.Tweening;
using UnityEngine;

public class PlantView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
       onColl(collider);
    }

    private void onColl(Collider collider)
    {
        string tmpStr = collider.gameObject.tag;
        if (tmpStr == "trap"||tmpStr=="bump")
        {
            collider.enabled = false;
            collider.GetComponent<Rigidbody>().isKinematic = true;
            collider.GetComponent<Rigidbody>().useGravity = false;

            Sequence mySequence = DOTween.Sequence();
            GameObject tmpObj = collider.gameObject;
            mySequence.Append(tmpObj.transform.DOScale(0, 2)).SetEase(Ease.OutSine);
            mySequence.AppendCallback(() =>
            {
                tmpObj.gameObject.SetActive(false);
            });
            collider.GetComponent<TrapView>().m_isShow = false;
        }
        else if (tmpStr == "strap")
        {
            GameObject tmpObj = collider.gameObject;
            tmpObj.SetActive(false);
            STrapGroupView tmpSTrapGroup = tmpObj.GetComponent<STrapView>().m_STrapGroupView;
            tmpSTrapGroup.m_isShow = false;
        }
    }
}
