/*
 * Applies the hero's weapon hits to the monster. When this object's trigger capsule touches a
 * collider outside the hero's own hierarchy while the hero is attacking, it puts the monster into
 * Suffer, plays the hit sound and places a hit effect. Each hit switches the capsule off, so one
 * swing lands once. During the attack04 animation the hit instead starts atk04, a chain that
 * repeats itself on a timer.
 */
using UnityEngine;

public class PKHeroTriggerListener : MonoBehaviour {
    public GameObject root;
    private PKHeroControl pkHeroControl;
    public CapsuleCollider capsule;
    public Vector3 OeulerAngles;
    /// <summary>
    /// Hits landed in the current attack04 chain; every new chain sets it back to 0 before its
    /// first atk04 call.
    /// </summary>
    private int atk04Count = 0;

    void Start()
    {
        InitData();
    }

    void InitData()
    {
        if (root == null)
        {
            root = GameObject.FindGameObjectWithTag("heroTag");
        }
        if (pkHeroControl == null)
        {
            pkHeroControl = root.GetComponent<PKHeroControl>();
        }
        // Overwrites any inspector value with the capsule on this same object, the one each hit
        // switches off.
        capsule = this.transform.GetComponent<CapsuleCollider>();
    }

	// Update is called once per frame
	void Update () {
	  
	}

    void OnTriggerEnter(Collider other)
    {
        // Contacts with the hero's own parts under root are ignored.
        if (other.transform.IsChildOf(root.transform))
        {
            return;
        }
        if (pkHeroControl.CurrentHeroState == PKHeroControl.HeroState.Attack)
        {
            if (pkHeroControl.atkAnimationState == PKHeroControl.HeroAnimationState.attack04)
            {
                capsule.enabled = false;
                atk04Count = 0;
                // atk04 then reschedules itself every 0.5 s: if nothing stops it the count goes 1,
                // 2, 3, 4 and the fourth call schedules no more, so a chain lands four hits.
                Invoke("atk04", 0f);
            }
            else
            {
                    
                    // The monster's CurrentMonsterState setter plays its suffer clip, and playing
                    // that clip runs the monster's FallBlood, so this assignment is what applies
                    // the damage.
                    pkHeroControl.pkMonsterControl.CurrentMonsterState = PKMonsterControl.MonsterState.Suffer;
                    capsule.enabled = false;
                  
                    Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.MonsterBeAttack;
                    // Instantiate gives its copy a (Clone) suffix, so this finds the effect made
                    // by an earlier hit and reuses it; a new one is created only when none exists.
                    GameObject temp = GameObject.Find("BeAttack_Monster(Clone)");

                    if(temp==null)
                    {
                        GameObject prefab= Resources.Load("prefabs/Effects/BeAttack_Monster") as GameObject;
                        temp=(GameObject)Instantiate(prefab);
                       
                       prefab=null;
                    }
                    // Puts the effect 2 units to the right of this capsule on x, at its y, and at
                    // a fixed z of -20.
                    temp.transform.position = new Vector3(this.transform.position.x+2, this.transform.position.y, -20);
                    EffectHelper.play(temp);
            }
            
        }

    }
   private void atk04()
   {
       atk04Count = atk04Count + 1;
       pkHeroControl.pkMonsterControl.CurrentMonsterState = PKMonsterControl.MonsterState.Suffer;
       capsule.enabled = false;
       Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.MonsterBeAttack;
       GameObject temp = GameObject.Find("BeAttack_Monster(Clone)");

       if (temp == null)
       {
           GameObject prefab = Resources.Load("prefabs/Effects/BeAttack_Monster") as GameObject;
           temp = (GameObject)Instantiate(prefab);

           prefab = null;
       }
       temp.transform.position = new Vector3(this.transform.position.x + 2, this.transform.position.y, -20);
       EffectHelper.play(temp);
       if (atk04Count < 4)
       {
           // The chain stops early once the hero is back in idle; the hit already applied above
           // still counts.
           if (pkHeroControl.CurrentHeroState == PKHeroControl.HeroState.idle)
           {
               return;
           }
           Invoke("atk04", 0.5f);
       }
   }
    void OnTriggerStay(Collider other)
    {
        if (other.transform.IsChildOf(root.transform))
        {
            return;
        }
        // Overlaps that persist run the same hit, but only while the capsule is still on; each
        // branch below switches it off, keeping one hit per enable.
        if (capsule.enabled)
        {
            if (pkHeroControl.CurrentHeroState == PKHeroControl.HeroState.Attack)
            {
                if (pkHeroControl.atkAnimationState == PKHeroControl.HeroAnimationState.attack04)
                {
                    capsule.enabled = false;
                    atk04Count = 0;
                    Invoke("atk04", 0f);
                }
                else
                {
                    pkHeroControl.pkMonsterControl.CurrentMonsterState = PKMonsterControl.MonsterState.Suffer;
                    capsule.enabled = false;
                    Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.MonsterBeAttack;
                    GameObject temp = GameObject.Find("BeAttack_Monster(Clone)");
                    if (temp == null)
                    {
                        GameObject prefab = Resources.Load("prefabs/Effects/BeAttack_Monster") as GameObject;
                        temp = (GameObject)Instantiate(prefab);
                        prefab = null;
                    }
                    temp.transform.position = new Vector3(this.transform.position.x + 2, this.transform.position.y, -20);
                    EffectHelper.play(temp);
                }
            }
        }

    }
}
