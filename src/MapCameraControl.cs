/*
 * Pans and pinch-zooms the orthographic main camera over the Map mesh and flings it with a
 * rigidbody force when a drag is released. Every frame it clamps the camera so the visible area
 * stays inside the map rectangle. On start it loads a level config XML from StreamingAssets,
 * choosing the file by the tutorial setting. The static DrogingCamera flag is raised during a real
 * drag or pinch and lowered on release.
 */
using UnityEngine;
using System.Collections;

public class MapCameraControl : MonoBehaviour
{
	// 关卡地图 摄像机
	private Transform trCamera;

	private Vector3 bgLeftBottom = new Vector3(0,0,0);				// 关卡左下角坐标
	private Vector3 bgRightUp = new Vector3(0,0,0);					// 关卡右上角坐标
	private float cameraCrossOffset;           //摄像机水平偏移量
	private float cameraVerticalOffset;        //摄像机垂直偏移量

	private Vector3 oldPos = new Vector3(5000,0,0);									// 鼠标按下时的坐标
	private Vector3 newPos = new Vector3(0,0,0);									// 鼠标不断变化的坐标

    /// <summary>
    /// True once a drag moves more than 0.01 world units or a pinch moves; reset on mouse release.
    /// </summary>
    public static bool DrogingCamera = false;
	
	private bool isMouserBtnDown = false;										// 是否已按下鼠标输入

	private Vector3 D_Value = new Vector3(0,0,0);							// 移动量,移动方向

	/// <summary>
	/// Measured in screen pixels on either axis.
	/// </summary>
	private float MaxMoveDistance = 100; 				// 一帧中，最大的移动距离，防止传送
	
	/// <summary>
	/// The orthographic size a pinch starts from; it is refreshed whenever a finger of a pinch
	/// lifts.
	/// </summary>
	private float curCamerSize = 320;									// 记录当前Camera Size大小

	//Preliminary scaling
	private bool isScaleing=false;
	private float curDist;
	private float lastDist;
	private float distance=0;

    private float pinchSpeed = 10;

	GameObject gbMap;

	Ray ray; //射线
	RaycastHit hitInfo; //射线碰撞对象信息
    //载入文本数据
    public WWW www;

    //设置重力
    private Rigidbody rigidbody;

    /// <summary>
    /// Whether releasing the mouse should fling the camera. Any edge clamp clears it.
    /// </summary>
    private bool canAddForce=false;

    void Start () {

		trCamera = transform;

		gbMap = GameObject.Find ("Map");
        Bounds bounds = gbMap.GetComponent<MeshFilter>().mesh.bounds;
        // The map rectangle is centred on the origin: the mesh's max x and z, scaled by the map's
        // x and z scale, become world x and y. For example, scale x 100 with bounds.max.x 5 gives
        // x from -500 to 500.
        bgLeftBottom = new Vector3(-gbMap.transform.localScale.x * bounds.max.x, -gbMap.transform.localScale.z * bounds.max.z,0);
        bgRightUp = new Vector3(gbMap.transform.localScale.x * bounds.max.x, gbMap.transform.localScale.z * bounds.max.z,0);

        // World distance from the screen centre to the top-right corner, i.e. half the visible
        // width and height. It is recomputed every frame because zooming changes it.
        Vector3 point1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 point2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        cameraCrossOffset = point1.x - point2.x;
        cameraVerticalOffset = point1.y - point2.y;

        rigidbody = transform.rigidbody;

        // The tutorial reads a separate config file.
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            StartCoroutine(readNewCensorshipXML());
        }
        else
        {
            StartCoroutine(readCensorshipXML());      
        }
	}

	void Update ()
	{
		//---------------鼠标事件-------------------
		// 按下鼠标记录按下的坐标
		if (Input.GetMouseButtonDown (0))
        {            
            // Presses that land on a collider in the 2dUI layer, seen through the UI camera, are
            // ignored so tapping UI does not start a drag.
            ray=UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.gameObject.layer==LayerMask.NameToLayer("2dUI"))
            {
                return;
            }

            oldPos = Input.mousePosition;
			isMouserBtnDown = true;

            //关闭物体通过碰撞，部分受力的作用
            rigidbody.isKinematic = true;
            canAddForce = true;
		}
		
		// 松开鼠标
		if (Input.GetMouseButtonUp (0))
        {
			isMouserBtnDown = false;
            
            if (canAddForce)
            {
                //打开物体通过碰撞，部分受力的作用
                rigidbody.isKinematic = false;

                float valueY=0.0f;

                float valueX = 0.0f;

                // Cubes each component of the last drag frame's world delta, keeping its sign, and
                // pushes the opposite way. For example, 2 becomes a force of -8 and -0.5 becomes
                // 0.125, so quick flicks grow fast while slow drags barely move.
                if (D_Value.x != 0)
                {
                    valueX=D_Value.x / Mathf.Abs(D_Value.x) * Mathf.Pow(Mathf.Abs(D_Value.x), 3);
                }
                if (D_Value.y != 0)
                {
                    valueY=D_Value.y / Mathf.Abs(D_Value.y) * Mathf.Pow(Mathf.Abs(D_Value.y), 3);
                }
               
                rigidbody.AddForce(new Vector3(-valueX, -valueY, 0));
            }

            DrogingCamera = false;

            isScaleing = false;
		}
		
		//---------------鼠标移动事件-------------------
		// 移动Camera
		if (isMouserBtnDown && Input.touchCount == 1 && !isScaleing)
		{
			newPos = Input.mousePosition; 	//记录每一帧之间指针的坐标值
			
            if (oldPos == newPos)
                return;

			// The camera moves opposite to the pointer's world delta, so the map follows the
			// finger.
			Vector3 vTraveler = (Camera.main.ScreenToWorldPoint(newPos)-Camera.main.ScreenToWorldPoint(oldPos));//文本向量，获取指针在两帧之间坐标的改变
            D_Value = vTraveler;

			Vector3 oldAndNewDistance = newPos - oldPos;
			// oldPos is updated before the jump check, so a dropped jump is not measured again
			// next frame.
			oldPos = newPos;

			// 每帧最大的移动距离
			if (Mathf.Abs(oldAndNewDistance.x) > MaxMoveDistance ||
				Mathf.Abs(oldAndNewDistance.y) > MaxMoveDistance)
			{
				return;
			}
			
			trCamera.position += new Vector3(-vTraveler.x,-vTraveler.y, 0);

            if (Mathf.Abs(D_Value.x) > 0.01f || Mathf.Abs(D_Value.y)>0.01f)
            {
                DrogingCamera = true;
            }

            canAddForce = true;
		}

		// When either finger lifts, the accumulated pinch resets and the current size becomes the
		// base for the next pinch.
		if (Input.touchCount > 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended ||
			    Input.GetTouch(1).phase == TouchPhase.Ended)
			{
				distance = 0;
				curCamerSize = Camera.main.orthographicSize;
			}
		}

		if (Input.touchCount > 1)
		{
		    if (Input.GetTouch(0).phase == TouchPhase.Moved ||
		        Input.GetTouch(1).phase == TouchPhase.Moved)
		    {
                ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("2dUI"))
                {
                    return;
                }

		        isScaleing = true;
			    DrogingCamera = true;
				Touch touch1=Input.GetTouch(0);
				Touch touch2=Input.GetTouch(1);

				curDist=Vector2.Distance(touch1.position,touch2.position);
		 
				// Each frame adds or subtracts the size of the difference between the two fingers'
				// movement, times pinchSpeed / 10 (here 1), depending on whether the fingers
				// spread or close. Spreading lowers the orthographic size, which zooms in; for
				// example, base 600 with distance 50 gives 550.
				if(curDist>lastDist){
					distance+= Vector2.Distance(touch1.deltaPosition,touch2.deltaPosition)*pinchSpeed  / 10;
				}
				else{
					distance -= Vector2.Distance(touch1.deltaPosition,touch2.deltaPosition)*pinchSpeed  / 10;
				}
		       
                Camera.main.orthographicSize = curCamerSize - distance;

                // The clamps run in order: minimum 400, then map scale z times 5, then a limit
                // keeping size times the aspect ratio within map scale x times 5. A later clamp
                // wins, so the size can end below 400.
                if (Camera.main.orthographicSize < 400)
                {
                    Camera.main.orthographicSize = 400;
                }
		        
                if(Camera.main.orthographicSize>gbMap.transform.localScale.z*5f)
                {
                    Camera.main.orthographicSize = gbMap.transform.localScale.z * 5f;
                }

                if ((float)Screen.width * Camera.main.orthographicSize / (float)Screen.height > gbMap.transform.localScale.x * 5)
                {
                    Camera.main.orthographicSize = (gbMap.transform.localScale.x * 5) * (float)Screen.height / (float)Screen.width;
                }

                // Only updated while a finger moves, so the first moved frame of a pinch compares
                // against the previous pinch's distance.
                lastDist = curDist;
		    }

		}

        Vector3 point1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 point2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        cameraCrossOffset = point1.x - point2.x;
        cameraVerticalOffset = point1.y - point2.y;

        // Each edge check keeps the view's edge on the map's edge and cancels any pending fling.
        // In the top-right and bottom-left corners the body is also made kinematic so it stops
        // sliding.
        if (trCamera.position.x + cameraCrossOffset >= bgRightUp.x)
        {           
            if (trCamera.position.y + cameraVerticalOffset >= bgRightUp.y)
            {
                //关闭物体通过碰撞，部分受力的作用
                rigidbody.isKinematic = true;
            }

            trCamera.position = new Vector3(bgRightUp.x - cameraCrossOffset, trCamera.position.y, trCamera.position.z);
            canAddForce = false;
        }

        if (trCamera.position.y + cameraVerticalOffset >= bgRightUp.y)
        {
            trCamera.position = new Vector3(trCamera.position.x, bgRightUp.y - cameraVerticalOffset, trCamera.position.z);
            canAddForce = false;
        }

        if (trCamera.position.x - cameraCrossOffset <= bgLeftBottom.x)
        {
            if (trCamera.position.y - cameraVerticalOffset <= bgLeftBottom.y)
            {
                //关闭物体通过碰撞，部分受力的作用
                rigidbody.isKinematic = true;
            }

            trCamera.position = new Vector3(bgLeftBottom.x + cameraCrossOffset, trCamera.position.y, trCamera.position.z);
            canAddForce = false;
        }

        if (trCamera.position.y - cameraVerticalOffset <= bgLeftBottom.y)
        {
            trCamera.position = new Vector3(trCamera.position.x, bgLeftBottom.y + cameraVerticalOffset, trCamera.position.z);
            canAddForce = false;
        }
	}

    /// <summary>
    /// 读取所有审核XML
    /// </summary>
    /// <returns></returns>
    IEnumerator readCensorshipXML()
    {
        // Loads only if the censorship list is empty or null. The downloaded text goes to XMLTool,
        // and a failed request restarts this coroutine, retrying until one succeeds.
        if (GlobalDataManager.censorshipList == null || GlobalDataManager.censorshipList.Count == 0)
        {
            www = new WWW(Application.streamingAssetsPath + "/config.xml");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (www.isDone)
                {
                    XMLTool.getInstance().ReadALLCensorshipXML(www.text);
                }
            }
            else
            {
                StartCoroutine(readCensorshipXML());
            }
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// 读取所有审核XML
    /// </summary>
    /// <returns></returns>
    IEnumerator readNewCensorshipXML()
    {
        // Same flow as readCensorshipXML, but reads the tutorial's NewbieConfig.xml.
        if (GlobalDataManager.censorshipList == null || GlobalDataManager.censorshipList.Count == 0)
        {
            www = new WWW(Application.streamingAssetsPath + "/NewbieConfig.xml");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (www.isDone)
                {
                    XMLTool.getInstance().ReadALLCensorshipXML(www.text);
                }
            }
            else
            {
                StartCoroutine(readNewCensorshipXML());
            }
        }
        else
        {
            yield return null;
        }
    }
}
