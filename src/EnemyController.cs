using System.Collections;
using UnityEngine;

/// 敌人控制类
public class EnemyController : MonoBehaviour
{


    /// 敌人追逐的路径
    public iTweenPath targetiTween;



    private Hashtable controllerHashTable;

    /// 敌人移动速度
    public float moveSpeed = 100;

    /// Use this for initialization
    void Start()
    {
        controllerHashTable = GameObjectControlHT();
        iTween.MoveTo(this.gameObject, controllerHashTable);
    }

    /// Update is called once per frame
    void Update()
    {
    }


    Hashtable GameObjectControlHT()
    {

        Hashtable hashtable = new Hashtable();

        hashtable.Add("looptype", iTween.LoopType.loop);

        // iTween's speed is in units per second, so moveSpeed is passed as it is.
        hashtable.Add("speed", moveSpeed);

        hashtable.Add("easeType", iTween.EaseType.linear);

        hashtable.Add("orienttopath", true);

        // The path is looked up by the name on the component, so targetiTween must carry an
        // iTweenPath whose name is registered.
        hashtable.Add("path", iTweenPath.GetPath((targetiTween.GetComponent<iTweenPath>().pathName)));


        return hashtable;
    }

}
