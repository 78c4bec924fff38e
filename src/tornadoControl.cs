/*
 * Moves a tornado sprite across the screen from right to left and lets it carry off at most one
 * prop from the current scene. While checking, it ranks the props in
 * GlobalDataManager.curSceneProp by kind. When a prop of the best rank lies within one unit
 * horizontally, it strips that prop's motion components, parents it to the tornado and removes its
 * record. The carried prop is destroyed with the tornado once it leaves the screen.
 */
using UnityEngine;

public class tornadoControl : MonoBehaviour {
	private Vector3 rightViewport;
	private Vector3 leftViewport;

	private GameObject propContainer;
	// Use this for initialization
	float speed=15f;
	void Start () {
		// Viewport points (1,1) and (0,0) give the world coordinates of the right and left screen
		// edges; the tornado starts 2 units beyond the right edge.
		rightViewport = Camera.main.ViewportToWorldPoint (new Vector3(1, 1, 1));
		leftViewport = Camera.main.ViewportToWorldPoint (new Vector3(0, 0, 0));
		//该贴图图片离最右边屏幕的距离
		transform.position = new Vector3 (rightViewport.x + 2f, transform.position.y, transform.position.z);
		//获取道具容器
		propContainer = GameObject.Find (GlobalDataManager.gPropContainerName);

	}

	/// <summary>
	/// Once false, scanning stops for good, because nothing sets it back to true.
	/// </summary>
	bool ischeck=true;
	// Update is called once per frame
	void Update () {
		if (ischeck) {
						InDistanceByPropAndTornado();
				}
		// Moves 15 units per second to the left; past 2 units beyond the left edge, the tornado
		// and any child prop are destroyed.
		transform.Translate (-speed * Time.deltaTime, 0, 0);
		if (transform.position.x < (leftViewport.x-2f)) {
			Destroy(this.gameObject);
		}
	}

	//检测距离漩涡最近的道具与距离最近的白色物质是否在同一个关卡
	void InDistanceByPropAndTornado()	{
		int curWorth=checkWorthByStone ();
		// Rank 6 means no stone, Hepet or bomb target remains, so scanning stops.
		if (curWorth > 5) {
			ischeck=false;
			return;
		}
		GameObject child=null;
		for (int i = 0; i < propContainer.transform.childCount; i++) {
			child=propContainer.transform.GetChild(i).gameObject;
			if(Mathf.Abs(child.transform.position.x-transform.position.x)<1f){
				for(int j=0;j<GlobalDataManager.curSceneProp.Count;j++){
					Prop curProp=GlobalDataManager.curSceneProp[j];
					// Scene objects are matched to their records by the name Name_Id.
					string name = curProp.Name + "_" + curProp.Id;
					if(child.name.Equals(name)){
						switch(curProp.propType){
						case PropType.egg:
							break;
						case PropType.bomb:
							if(curWorth==5){
								Destroy(child.GetComponent<MicroDriftCointrol>());
								Destroy(child.GetComponent<PropMotionManager>());
								// With its motion components gone, the prop only follows the
								// tornado as its child.
								child.transform.parent=transform;
								GlobalDataManager.curSceneProp.RemoveAt(j);
								ischeck=false;
								return;
							}
							break;
						case PropType.Hepet:
							if(curWorth==4){
								Destroy(child.GetComponent<MicroDriftCointrol>());
								Destroy(child.GetComponent<PropMotionManager>());
								child.transform.parent=transform;
								GlobalDataManager.curSceneProp.RemoveAt(j);
								ischeck=false;
								return;
							}
							break;
						case PropType.TreasureBox:
							break;
						case PropType.stone :
							switch(curWorth){
								case 1:
									if(curProp.worth== 50){
										Destroy(child.GetComponent<MicroDriftCointrol>());
										Destroy(child.GetComponent<PropMotionManager>());
										child.transform.parent=transform;
										GlobalDataManager.curSceneProp.RemoveAt(j);
										ischeck=false;
										return;
									}
										break;
								case 2:
									if(curProp.worth== 35){
										Destroy(child.GetComponent<MicroDriftCointrol>());
										Destroy(child.GetComponent<PropMotionManager>());
										child.transform.parent=transform;
										GlobalDataManager.curSceneProp.RemoveAt(j);
										ischeck=false;
										return;
									}
										break;
								case 3:
									if(curProp.worth== 12){
										Destroy(child.GetComponent<MicroDriftCointrol>());
										Destroy(child.GetComponent<PropMotionManager>());
										child.transform.parent=transform;
										GlobalDataManager.curSceneProp.RemoveAt(j);
										ischeck=false;
										return;
									}
										break;
							}
							break;
						
						}
					
					}
				}
			}
		}
	}

	//根据stone元素获得结果
	private int checkWorthByStone(){
		// Returns the lowest rank found: 1 for a stone worth 50, 2 for worth 35, 3 for worth 12, 4
		// for any Hepet, 5 for any bomb, and otherwise 6. For example, a worth-12 stone, a bomb
		// and a worth-35 stone give 3, then 3, then 2.
		int resultWorth=6;
		for (int i=0; i<GlobalDataManager.curSceneProp.Count;i++)
				{
					Prop curProp=GlobalDataManager.curSceneProp[i];
					switch(curProp.propType)	{
					case PropType.stone:
					if(resultWorth>3&&curProp.worth==12){
							resultWorth=3;
						}else if(resultWorth>2&&curProp.worth==35){
							resultWorth=2;
						}else if(resultWorth>1&&curProp.worth==50){
							resultWorth=1;
						}

						break;
					case PropType.Hepet:
							if(resultWorth>4){
								resultWorth=4;
								}
							break;
					case PropType.bomb:
							if(resultWorth>5){
								resultWorth=5;
								}
							break;
					default:
						break;
					}
				}
		return resultWorth;
	}

}
