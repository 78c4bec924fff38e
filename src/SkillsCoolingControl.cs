/*
 * Shows a skill cooldown by draining a UISprite's fillAmount from 1 to 0 over skillCoolingTime,
 * and separately removes the hero's defense effect after a delay. Callers set skillCoolingTime,
 * call InitStepFillAmount, then set startSkillCooling.
 */
using UnityEngine;

public class SkillsCoolingControl : MonoBehaviour {

    //技能冷却时间(秒为单位)
    [HideInInspector]
    public float skillCoolingTime;

    [HideInInspector]
    public UISprite cursprite;

    [HideInInspector]
    public bool startSkillCooling;

    private float stepFillAmount;

    private PKHeroControl pkHeroControl;

	// Use this for initialization
	void Start () {
        startSkillCooling = false;
        cursprite = this.transform.GetComponent<UISprite>();
	}

    //冷却时间将为0时调用（只调用一次）
    public void InitStepFillAmount() {
        if (cursprite == null)
        {
            cursprite = this.transform.GetComponent<UISprite>();
        }
        cursprite.fillAmount = 1;
        // Per fixed step the fill drops by fixedDeltaTime / skillCoolingTime. For example, 3 s at
        // 0.02 s gives 150 steps of 1/150. A cooling time of 0 makes the step infinite, so it
        // empties on the first step.
        stepFillAmount = skillCoolingTime / Time.fixedDeltaTime;
        stepFillAmount = 1 / stepFillAmount;
       
    }


    void FixedUpdate() {


        if (startSkillCooling)
        {
           
            cursprite.fillAmount -= stepFillAmount;
            if (cursprite.fillAmount <= 0)
            {
                startSkillCooling = false;
            }
        }               

    }

    //持续的时间后防御消失
    public void InvokeDeleteDefuce(int coolingTime) {
        // The hero is looked up now, by tag, and the removal runs coolingTime seconds later.
        pkHeroControl = GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>();
        Invoke("DeleteDefuce", coolingTime);       
    }

    //移除PK主角的防御效果
    void DeleteDefuce() {
        Transform tempTransform = pkHeroControl.transform.FindChild("Bip01/heroAddDefuce(Clone)");
        if (tempTransform != null)
        {
            Destroy(tempTransform.gameObject);
        }
       
       // Reset even when no effect object was found.
       pkHeroControl.parryAttackPecent = -1;
    }

   
}
