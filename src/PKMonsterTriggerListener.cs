/*
 * Applies the monster's attack to the hero. When this capsule touches a collider outside root's
 * hierarchy while the monster is in Attack, it plays the hero-hit sound, puts the hero into Suffer
 * and shows a hit effect. The capsule then stays off until PKMonsterControl switches it on again
 * when the next attack starts, so each capsule lands at most once per attack.
 */
using UnityEngine;

public class PKMonsterTriggerListener : MonoBehaviour {

    public GameObject root;
    private PKMonsterControl pkMonsterControl;
    public CapsuleCollider capsule;
   
    void Start()
    {
        InitData();

    }

    // Update is called once per frame
    void Update()
    {

    }
    void InitData()
    {
        if (root == null)
        {
            // When root is unset it is looked up by the heroTag tag, and its PKMonsterControl
            // supplies the monster state checked on contact.
            root = GameObject.FindGameObjectWithTag("heroTag");
        }
        if (pkMonsterControl == null)
        {
            pkMonsterControl = root.GetComponent<PKMonsterControl>();
        }
        capsule = this.transform.GetComponent<CapsuleCollider>();
        
    }

    void OnTriggerEnter(Collider other)
    {
        
        if (other.transform.IsChildOf(root.transform))
        {
            return;
        }
        if (pkMonsterControl.CurrentMonsterState == PKMonsterControl.MonsterState.Attack)
        {
            {
               Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.HeroBeAttack;
               pkMonsterControl.pkHeroControl.CurrentHeroState = PKHeroControl.HeroState.Suffer;
               // Switched off after the hit; EnableChildCapsule in PKMonsterControl switches it
               // back on.
               capsule.enabled = false;
               // Reuses the effect copy from an earlier hit, found by its (Clone) name, and
               // creates one only when none exists; it is placed 3 units left of this capsule at z
               // -20.
               GameObject temp = GameObject.Find("BeAttack(Clone)");
               if(temp==null)
               {
                  GameObject prefab= Resources.Load("prefabs/Effects/BeAttack") as GameObject;
                   temp=(GameObject)Instantiate(prefab);
                  
                  prefab=null;
               }
               
               temp.transform.position = new Vector3(this.transform.position.x - 3, this.transform.position.y, -20);

               EffectHelper.play(temp);
            }
            
        }

    }

}
