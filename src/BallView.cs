/*
 * Gives a launched ball a trail effect, destroys it four seconds later, and reacts to its
 * collisions by the tag of the object it hits. Start loads one of two trail prefabs, parents it to
 * the ball so the trail follows it, draws it at sorting order 10, and schedules showEnd with
 * Invoke. OnCollisionEnter hands the hit collider to onColl. onColl plays a randomly picked sound,
 * vibrates the device and changes the struck object's physics for the tags "trap", "strap" and
 * "bump". The m_isBumpBall flag picks the trail and adds an area explosion to the first "trap" or
 * "strap" hit.
 */
using UnityEngine;

public class BallView : MonoBehaviour
{

    /// <summary>
    /// Read in Start to choose the explosive trail; onColl clears it on the first "trap" or "strap"
    /// hit, so those tags trigger the area blast at most once per ball, while "bump" hits never
    /// read it.
    /// </summary>
    public bool m_isBumpBall;
    // Use this for initialization
    void Start()
    {
		// 创建小球特效:连接小球，特效播完后移除特效对象
    	if(m_isBumpBall) // 炸弹小球
        {
            GameObject effectObj = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Explosion_Trail_01"));
            effectObj.transform.SetParent(transform);
            effectObj.transform.position = transform.position;
            effectObj.transform.localScale = Vector3.one;
            effectObj.GetComponent<TrailRenderer>().sortingOrder = 10;
        }
        else
        {
            GameObject effectObj = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Ball_Trail_Effect_01"));
            effectObj.transform.SetParent(transform);
            effectObj.transform.position = transform.position;
            effectObj.transform.localScale = Vector3.one;
            effectObj.GetComponent<TrailRenderer>().sortingOrder = 10;
        }
        // Four seconds is the ball's whole lifetime; Invoke finds the method by name, so the
        // string must match showEnd exactly.
        Invoke("showEnd",4f);
    }
    private void showEnd()
    {
    	// Detaching first removes the ball from its parent's children at once, since Destroy only
    	// takes effect at the end of the frame.
    	transform.parent = null;
    	Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
    private void OnCollisionEnter(Collision collider)
    {
        onColl(collider.collider);
    }
    private void onColl(Collider collider)
    {
        // Only the three tags below do anything; any other tag falls through the switch without
        // effect.
        string type = collider.gameObject.tag;
        switch (type)
        {
            case "trap"://大气泡
                // Random.value * 5 usually truncates to 0–4, giving clip names collision1 to
                // collision5, e.g. 0.47 gives 2.35, then 2 and "collision3".
                int r_tra = (int)(Random.value * 5);
                AudioManager.PlayEffectAudio("collision" + (r_tra + 1), false, false);
                ControlsBase<AndroidControl>.Instance.PlayShock(50);
                // Objects tagged "trap" must carry TrapView and Rigidbody, because GetComponent is
                // used here without a null check.
                if (collider.GetComponent<TrapView>().m_isStatic)//是静止的，发生碰撞变成可动的
                {
                    // 放开全部约束
                    collider.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                    // 清除阻力,防止在booth上类似冰冻状态
                    collider.GetComponent<Rigidbody>().drag = 0;
                }
                if (m_isBumpBall)//爆炸球使用
                {
                    // Cleared before the blast, so later hits by this ball only bounce.
                    m_isBumpBall = false;
                    // 全部气泡受到爆炸力
                    Collider[] cols = Physics.OverlapSphere(transform.position, 40f);
                    foreach (Collider col in cols)
                    {
                        Rigidbody rig = col.GetComponent<Rigidbody>();
                        if (rig != null)
                        {
                            // 爆炸冲击力
                            rig.AddExplosionForce(3000f, transform.position, 40f);
                        }
                    }
                    GameObject explosionObj2 = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Explosion_Effect_01"));
                    // Parented to the game's trap background instead of the ball, so the effect
                    // outlives the ball's four-second destroy.
                    explosionObj2.transform.SetParent(MainMenuView.m_this.m_MainGameView.m_trapBg);
                    explosionObj2.transform.position = transform.position;
                    AudioManager.PlayEffectAudio("tnt", false, false);
                }
                break;
            case "strap"://条形气泡
                // Truncates to 0–2 in most cases, selecting break1 to break3.
                int r = (int)(Random.value * 3);
                AudioManager.PlayEffectAudio("break" + (r + 1), false, false);
                GameObject trapObj = collider.gameObject;
                // The struck piece is hidden and stands in for the group's fragment bodies, which
                // are released in its place below.
                trapObj.SetActive(false);
                // The hit object's STrapView must reference its group; bump() runs on the group
                // before its bodies are thrown.
                STrapGroupView trapGroup = trapObj.GetComponent<STrapView>().m_STrapGroupView;
                trapGroup.bump();
                Rigidbody[] bodys = trapGroup.m_bodys;
                foreach (Rigidbody body in bodys)
                {
                    if (body != null)
                    {
                        body.transform.gameObject.SetActive(true);
                        // Copies localPosition, so a fragment lands on the hidden piece only when
                        // both share the same parent space.
                        body.transform.localPosition = trapObj.transform.localPosition;
                        body.useGravity = true;
                        body.isKinematic = false;
                        // Force ranges: x is va1 * 2 in -2000 to 2000, y is -800 to 1200, z is 0
                        // to 2000; Random.value of 0.5 for all three gives (0, 200, 1000), applied
                        // in the body's local axes.
                        float va1 = Random.value * 2000 - 1000;
                        float va2 = Random.value * 2000 - 1000 + 200;
                        float va3 = Random.value * 2000 - 200 + 200;
                        body.AddRelativeForce(new Vector3(va1 * 2, va2 * 1, va3 * 1));
                    }
                }
                ControlsBase<AndroidControl>.Instance.PlayShock(50);
                if (m_isBumpBall)//爆炸球使用
                {
                    m_isBumpBall = false;
                    // Same blast as the "trap" case, but the effect is spawned before the force is
                    // applied.
                    GameObject explosionObj2 = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Explosion_Effect_01"));
                    explosionObj2.transform.SetParent(MainMenuView.m_this.m_MainGameView.m_trapBg);
                    explosionObj2.transform.position = transform.position;
                    Collider[] cols = Physics.OverlapSphere(transform.position, 40f);
                    foreach (Collider col in cols)
                    {
                        Rigidbody rig = col.GetComponent<Rigidbody>();
                        if (rig != null)
                        {
                            // 爆炸冲击力
                            rig.AddExplosionForce(3000f, transform.position, 40f);
                        }
                    }
                    AudioManager.PlayEffectAudio("tnt", false, false);
                }
                break;
            // Unlike the other tags, a "bump" always explodes, whatever m_isBumpBall holds, and
            // vibrates four times as long (200).
            case "bump":
                AudioManager.PlayEffectAudio("tnt", false, false);
                GameObject bumpObj = collider.gameObject;
                // 针孔气泡不继续检测碰撞
                collider.GetComponent<TrapView>().m_isShow = false;
                GameObject explosionObj = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Explosion_Effect_01"));
                // Parented to the bump's parent, so the effect survives the bump being deactivated
                // at the end of this case.
                explosionObj.transform.SetParent(bumpObj.transform.parent);
                explosionObj.transform.position = transform.position;
                // Disabling the collider before OverlapSphere keeps the bump out of the query, so
                // it is not pushed by its own blast; freezing its body stops it from moving while
                // hidden.
                collider.enabled = false;
                collider.GetComponent<Rigidbody>().isKinematic = true;
                collider.GetComponent<Rigidbody>().useGravity = false;
                ControlsBase<AndroidControl>.Instance.PlayShock(200);
                // 全部气泡受到爆炸力
                Collider[] cos = Physics.OverlapSphere(transform.position, 40f);
                foreach (Collider co in cos)
                {
                    Rigidbody rig = co.GetComponent<Rigidbody>();
                    if (rig != null)
                    {
                        // 爆炸冲击力
                        rig.AddExplosionForce(3000f, transform.position, 40f);
                    }
                }
                bumpObj.transform.gameObject.SetActive(false);
                break;
        }
    }
}
