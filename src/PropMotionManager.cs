/*
 * Moves a prop along one of several scripted paths chosen by MotionWay. The sine, cosine, ellipse,
 * circle, sector and snake paths are computed every frame, while the triangle, rectangle and line
 * paths are handed to iTween tweens. Start records the origin position and rotation, the screen's
 * world-space corners and the pivot R, and for triangle and rectangle it gathers corner points
 * from sibling props in the same group. Update then advances the per-frame formula, or starts the
 * tween once and switches MotionWay to nullmotion so the tween is not restarted. Direction state
 * lives in curX, leftToRight and rotionI.
 */
using UnityEngine;
using System.Collections;

public class PropMotionManager : MonoBehaviour {

    /// <summary>
    /// nullmotion is the idle state: Update has no case for it, and the tween modes switch to it
    /// right after starting their tween.
    /// </summary>
    public enum motionWay
    {
        UpDown,
        LeftToRight,
        Circle,
        Ellipse,
        Triangle,
        Rectangular,
        Line,
        Sector,
        SnakeLike,
        nullmotion,
    }

    
    /// <summary>
    /// Pivot used when no CircleR_GB object is set or found; Start replaces its z with the prop's
    /// own z.
    /// </summary>
    [HideInInspector]
    public Vector2 Rposition = new Vector2(0, 0);


    
    /// <summary>
    /// Pivot for the circle, sector and ellipse paths, fixed once in Start.
    /// </summary>
    private Vector3 R = new Vector3(0, 0, 0);
    /// <summary>
    /// Text of the form prefabName=vector; Start splits it on '=' and parses the second part with
    /// Utils.toVector3 to locate the pivot among the siblings.
    /// </summary>
    public string CircleR_GBName = string.Empty;

    /// <summary>
    /// Its unit depends on the mode: per second for the sine, cosine, ellipse and snake paths,
    /// which scale it by deltaTime, but degrees per frame for the circle and sector paths, which
    /// pass it straight to RotateAround.
    /// </summary>
    public float XCoordinateSpeed;

    /// <summary>
    /// Sets rotionI to +1 when true or -1 when false, flipping the vertical offset or the turning
    /// direction.
    /// </summary>
    public bool Above;
    private int rotionI = 1;

    public bool selfRotate;

    /// <summary>
    /// Xspan stretches the phase into horizontal distance, and Yspan is the vertical amplitude of
    /// the waves.
    /// </summary>
    public float Xspan, Yspan;

    /// <summary>
    /// Seconds the UpDown and Sector modes wait before moving; Update counts it down by deltaTime.
    /// </summary>
    public float AllInvokeTime;

    public GameObject CircleR_GB;


    /// <summary>
    /// 椭圆参数
    /// </summary>
    public float a;
    public float b;
    /// <summary>
    /// Current horizontal offset from R along the ellipse.
    /// </summary>
    private float XEllipse;
    /// <summary>
    /// Direction flag shared by the sine, cosine, ellipse and sector paths.
    /// </summary>
    private bool leftToRight = true;
    private bool rightToLeft;


    /// <summary>
    /// Wave phase in radians for the sine, cosine and snake paths.
    /// </summary>
    private float curX;
    /// <summary>
    /// The wave paths place the prop relative to this start point each frame instead of adding up
    /// steps.
    /// </summary>
    private Vector3 OriginPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Restored after every rotation about a point when selfRotate is false.
    /// </summary>
    private Quaternion OriginRotate = new Quaternion(1, 1, 1, 1);

    /// <summary>
    /// 三角
    /// </summary>

    private Vector3 Triangle_1 = new Vector3(0, 0, 0);
    /// <summary>
    /// The three corners are filled by InitTriangle from siblings whose curTriangleIndex is 1, 2 or
    /// 3.
    /// </summary>
    private Vector3 Triangle_2 = new Vector3(0, 0, 0);
    private Vector3 Triangle_3 = new Vector3(0, 0, 0);
    /// <summary>
    /// This prop's own corner, 1 to 3, which also decides the first corner it moves to.
    /// </summary>
    public int curTriangleIndex;

    private int nextTriangleIndex;
    /// <summary>
    /// Props with equal values form one triangle, and the value is also the delay in seconds before
    /// TriangleMove first runs.
    /// </summary>
    public int triangleStartTime;

    /// <summary>
    /// 矩形
    /// </summary>
    public int curRectangularIndex = -1;
    /// <summary>
    /// Props with equal nonzero values form one rectangle; 0 means no group, so nothing is
    /// collected.
    /// </summary>
    public int RectangularID;
    private int nextRectangularPointIndex;
    public int lineDelay;
    /// <summary>
    /// Maps each member's curRectangularIndex to its position; Hashtable.Add throws if two members
    /// share an index.
    /// </summary>
    private Hashtable ht_RectangularPoint = new Hashtable();

    /// <summary>
    /// 一字形
    /// </summary>
    public Vector3 LineTargetPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Swing limit in degrees for the sector path; ljAngle holds how far it has turned.
    /// </summary>
    public float SectorAngle;
    private float ljAngle;

    public float snakeInvokeTime;

    /// <summary>
    /// World-space bottom-left and top-right screen corners, used as the snake path's turning
    /// edges.
    /// </summary>
    private Vector3 screenLBPoint = new Vector3(0, 0, 0);
    private Vector3 screenRUPoint = new Vector3(0, 0, 0);
    private int snakeIndex;
    /// <summary>
    /// Static, so every snake prop shares one direction: the first one to cross a screen edge turns
    /// all of them.
    /// </summary>
    public static bool snakeStateRightToLeft = true;

    public motionWay MotionWay;
    
	// Use this for initialization
	void Start () {

        // Searches for the pivot object only when none is assigned and the name text is neither
        // empty nor the literal "null".
        if (CircleR_GB == null && !string.IsNullOrEmpty(CircleR_GBName) && !CircleR_GBName.Equals("null"))
        {
            string[] str = CircleR_GBName.Split('=');

            Vector3 vc = Utils.toVector3(str[1].Trim());
            // Every sibling is compared, this prop included, and the last match wins; each sibling
            // name needs a '_', or Substring receives a length of -1 and throws.
            for (int k = 0; k < transform.parent.childCount; k++)
            {
                // Giving the parsed vector this prop's z lets the exact Vector3 equality match a
                // sibling placed at the same depth.
                vc = new Vector3(vc.x, vc.y, transform.position.z);
                string curName = transform.parent.GetChild(k).name;
                string curPrefabName = curName.Substring(0, curName.LastIndexOf('_'));
                if (str[0].Equals(curPrefabName) && vc.Equals(transform.parent.GetChild(k).position))
                {
                    CircleR_GB = transform.parent.GetChild(k).gameObject;
                }
            }
        }

        OriginPosition = transform.position;
        OriginRotate = transform.rotation;

        screenLBPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        screenRUPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        if (CircleR_GB != null)
        {
            R = CircleR_GB.transform.position;
        }
        else
        {
            R = new Vector3(Rposition.x, Rposition.y, transform.position.z);
        }

        switch (MotionWay)
        {
            case motionWay.Circle:
                break;
            case motionWay.LeftToRight:
                break;
            case motionWay.UpDown:
                break;
            case motionWay.Ellipse:

                // The prop's offset from the pivot, clamped to [-a, a] so the ellipse equation stays
                // defined. With a = 2 and the prop 5 units right of the pivot, the offset becomes 2.
                float XSpan = transform.position.x - R.x;

                if (XSpan < -a)
                {
                    XSpan = -a;
                }
                if (XSpan > a)
                {
                    XSpan = a;
                }
                this.XEllipse = XSpan;

                // Ellipse half-height at this offset, y = b·sqrt(1 − x²/a²); with a = 2, b = 1 and
                // x = 1 the product is 0.75, so y ≈ 0.866. The > 0 check keeps Sqrt away from
                // negative input.
                float Ysqrt = (1 - Mathf.Pow(this.XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2);
                float YSpan = 0;

                if (Ysqrt > 0)
                {
                    YSpan = Mathf.Sqrt((1 - Mathf.Pow(this.XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2));
                }

                Debug.Log(transform.position.y + ":" + YSpan);

                // A prop below the pivot is snapped onto the lower half and keeps leftToRight; one
                // at or above it goes onto the upper half and starts moving right to left.
                if (transform.position.y < R.y)
                {
                    Debug.Log("-");
                    transform.position = new Vector3(R.x + XEllipse, R.y - YSpan, transform.position.z);
                }
                else
                {
                    Debug.Log("+");
                    transform.position = new Vector3(R.x + XEllipse, R.y + YSpan, transform.position.z);
                    leftToRight = false;
                }

                break;
            case motionWay.Triangle:
                InitTriangle();
                break;
            case motionWay.Rectangular:
                InitRectangularData();
                break;
            case motionWay.Line:
                break;
            case motionWay.Sector:
                break;
            case motionWay.SnakeLike:
                break;
        }

       
    }

    /// <summary>
    /// Gathers the positions of siblings in the same nonzero rectangle group, keyed by their index.
    /// The first target is the corner after this prop's own, wrapping by the count: with four
    /// corners and index 3 it is (3 + 1) % 4 = 0. MoveRectangularByPath expects the keys to run
    /// from 0 to Count − 1.
    /// </summary>
    void InitRectangularData()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            PropMotionManager propMotionManager = transform.parent.GetChild(i).GetComponent<PropMotionManager>();

            if (propMotionManager.RectangularID == RectangularID && RectangularID != 0 && propMotionManager.MotionWay == motionWay.Rectangular)
            {
                ht_RectangularPoint.Add(propMotionManager.curRectangularIndex, transform.parent.GetChild(i).position);
            }
        }

        if (ht_RectangularPoint.Count > 0)
        {
            nextRectangularPointIndex = (curRectangularIndex + 1) % ht_RectangularPoint.Count;
        }
    }


    /// <summary>
    /// Records the positions of siblings in the same triangle by their corner number and sets the
    /// next index one past this prop's own corner.
    /// </summary>
    void InitTriangle()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            PropMotionManager propMotionManager = transform.parent.GetChild(i).GetComponent<PropMotionManager>();

            if (propMotionManager.triangleStartTime == triangleStartTime && propMotionManager.MotionWay == motionWay.Triangle)
            {
                if (propMotionManager.curTriangleIndex == 1)
                {
                    Triangle_1 = transform.parent.GetChild(i).position;
                }
                else if (propMotionManager.curTriangleIndex == 2)
                {
                    Triangle_2 = transform.parent.GetChild(i).position;
                }
                else if (propMotionManager.curTriangleIndex == 3)
                {
                    Triangle_3 = transform.parent.GetChild(i).position;
                }
            }
        }

        nextTriangleIndex = curTriangleIndex + 1;
    }

	// Update is called once per frame
	void Update () {

        // A zero time scale or the global pause freezes every path, and the delay countdowns stop
        // with it.
        if (Time.timeScale == 0 || GlobalDataManager.g_isPause)
        {
            return;
        }
        switch (MotionWay)
        {
            case motionWay.LeftToRight:
                MotionBySin();
                break;

            case motionWay.UpDown:
                if (AllInvokeTime > 0)
                {
                    AllInvokeTime -= Time.deltaTime;
                }
                else
                {
                    UpDownByCos();
                }
                break;

            case motionWay.Circle:
                MoveCircle();
                break;
            case motionWay.Ellipse:
                MotionByEllipse();
                break;
            case motionWay.Triangle:
                // Switching to nullmotion first makes the repeating invoke get scheduled only
                // once; TriangleMove then runs every 8 seconds after triangleStartTime seconds.
                MotionWay = motionWay.nullmotion;
                InvokeRepeating("TriangleMove", triangleStartTime, 8.0f);
                break;

            case motionWay.Rectangular:
                // Only the first leg starts here; each later leg is started by the tween's
                // oncomplete callback.
                MotionWay = motionWay.nullmotion;
                MoveRectangularByPath();
                break;

            case motionWay.Line:
                MotionWay = motionWay.nullmotion;
                MoveLineByPoint();
                break;

            case motionWay.Sector:

                if (AllInvokeTime > 0)
                {
                    AllInvokeTime -= Time.deltaTime;
                }
                else
                {
                    MoveSectorByRposition();
                }
                break;


            case motionWay.SnakeLike:
                // The snake path waits snakeInvokeTime seconds before it starts.
                if (snakeInvokeTime <= 0)
                {
                    MoveSnakeLike();
                }
                else
                {
                    snakeInvokeTime -= Time.deltaTime;
                }
                break;
        }
	}

    /// <summary>
    /// Builds iTween arguments for a linear, non-looping move at a fixed speed, with methf as the
    /// name of the oncomplete callback.
    /// </summary>
    Hashtable GetHashTableByType(string methf, Vector3 point, float speed)
    {
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("position", point);
        hash.Add("loopType", iTween.LoopType.none);
        hash.Add("speed", speed);
        hash.Add("oncomplete", methf);

        return hash;
    }

    /// <summary>
    /// While heading left, the prop shifts XCoordinateSpeed·deltaTime·Xspan per frame as curX
    /// grows, and its height is sin(curX)·Yspan·rotionI around OriginPosition.y. Past the left
    /// screen edge the shared flag turns it right, and curX then runs back down until the right
    /// edge is passed.
    /// </summary>
    void MoveSnakeLike()
    {
        if (Above)
        {
            rotionI = 1;
        }
        else
        {
            rotionI = -1;
        }

        if (snakeStateRightToLeft)
        {
            curX += XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Sin(curX);

            // Marks, once, that curX has covered a full 2π period.
            if (curX >= 6.2831855f && snakeIndex == 0)
            {
                snakeIndex = 1;
            }

            transform.position = new Vector3(transform.position.x - XCoordinateSpeed * Time.deltaTime * this.Xspan, OriginPosition.y + YValue * rotionI * Yspan, OriginPosition.z);

            if (transform.position.x < screenLBPoint.x)
            {
                snakeStateRightToLeft = false;
            }
        }
        else
        {
            curX -= XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Sin(curX);

            transform.position = new Vector3(transform.position.x + XCoordinateSpeed * Time.deltaTime * this.Xspan, OriginPosition.y + YValue * rotionI * Yspan, OriginPosition.z);

            if (transform.position.x > screenRUPoint.x)
            {
                snakeStateRightToLeft = true;
            }
        }
    }


    /// <summary>
    /// Swings the prop about R by XCoordinateSpeed degrees per frame until ljAngle exceeds
    /// SectorAngle, then back until it drops below 0. With SectorAngle 90 and speed 2, ljAngle
    /// reaches 92 after 46 frames before the swing reverses, so the arc can overshoot by one step.
    /// </summary>
    void MoveSectorByRposition()
    {
        if (Above)
        {
            rotionI = 1;
        }
        else
        {
            rotionI = -1;
        }

        if (leftToRight)
        {
            if (ljAngle <= SectorAngle)
            {
                ljAngle += this.XCoordinateSpeed;
                transform.RotateAround(R, Vector3.back * rotionI, XCoordinateSpeed);
            }
            else
            {
                leftToRight = false;
            }
        }
        else
        {

            if (ljAngle >= 0)
            {
                ljAngle -= XCoordinateSpeed;
                transform.RotateAround(R, Vector3.back * rotionI * -1, XCoordinateSpeed);
            }
            else
            {
                leftToRight = true;
            }
        }


        // Rotating about a point also turns the prop itself, so its start rotation is put back
        // unless selfRotate is on.
        if (!selfRotate)
        {
            this.transform.rotation = OriginRotate;
        }
    }

 



    /// <summary>
    /// Runs once: a ping-pong tween at speed 10, delayed lineDelay seconds, moves the prop back and
    /// forth between its position and LineTargetPoint at the origin's depth.
    /// </summary>
    void MoveLineByPoint()
    {
        LineTargetPoint = new Vector3(LineTargetPoint.x, LineTargetPoint.y, OriginPosition.z);
        Hashtable hash = GetHashTableByType("", LineTargetPoint, 10);

        // Overrides the builder's non-looping setting.
        hash["loopType"] = iTween.LoopType.pingPong;
        hash.Add("delay", lineDelay);

        iTween.MoveTo(this.gameObject, hash);
    }

    /// <summary>
    /// Tweens to the next corner at speed 5 and names itself as the oncomplete callback, so each
    /// arrival starts the next leg and the corners loop. It needs at least one collected corner:
    /// with none, the lookup yields null and the unboxing cast throws.
    /// </summary>
    void MoveRectangularByPath()
    {
        Hashtable hash = GetHashTableByType("MoveRectangularByPath", (Vector3)ht_RectangularPoint[nextRectangularPointIndex], 5);
        iTween.MoveTo(this.gameObject, hash);
        nextRectangularPointIndex = (nextRectangularPointIndex + 1) % ht_RectangularPoint.Count;
    }

    /// <summary>
    /// Because the index is taken mod 3, values 1 and 2 pick those corners and 0 picks corner 3. A
    /// prop at corner 2 starts with next index 3, which becomes 0, so it visits corner 3, then 1,
    /// then 2, spending 2 seconds of each 8-second cycle moving.
    /// </summary>
    void TriangleMove()
    {
        nextTriangleIndex = nextTriangleIndex % 3;
        switch (nextTriangleIndex)
        {
            case 1:
                iTween.MoveTo(this.gameObject, Triangle_1, 2.0f);

                break;
            case 2:
                iTween.MoveTo(this.gameObject, Triangle_2, 2.0f);

                break;
            case 0:
                iTween.MoveTo(this.gameObject, Triangle_3, 2.0f);

                break;
        }
        nextTriangleIndex++;
    }

    /// <summary>
    /// Turns the prop about R by XCoordinateSpeed degrees every frame, with the direction set by
    /// Above; the angle is not scaled by deltaTime.
    /// </summary>
    void MoveCircle()
    {
        if (Above)
        {
            rotionI = 1;
        }
        else
        {
            rotionI = -1;
        }
        transform.RotateAround(R, Vector3.back * rotionI, XCoordinateSpeed);
        if (!selfRotate)
        {
            this.transform.rotation = OriginRotate;
        }
    }


    /// <summary>
    /// curX sweeps from 0 to just past π and back, so x runs from OriginPosition.x to about π·Xspan
    /// beyond it while y follows sin(curX)·Yspan, giving an arch above the start, or below it when
    /// Above is false. With Xspan 2 and Yspan 1, at curX = π/2 the prop sits 3.14 right of and 1
    /// above its origin.
    /// </summary>
    void MotionBySin()
    {
        if (Above)
        {
            rotionI = 1;
        }
        else
        {
            rotionI = -1;
        }

        if (leftToRight)
        {
            curX += XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Sin(curX);

            this.transform.position = new Vector3(OriginPosition.x + curX * this.Xspan, OriginPosition.y + YValue * rotionI * Yspan, OriginPosition.z);

            if (curX > Mathf.PI)
            {
                rightToLeft = true;
                leftToRight = false;
            }
        }
        else
        {
            curX -= XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Sin(curX);

            this.transform.position = new Vector3(OriginPosition.x + curX * this.Xspan, OriginPosition.y + YValue * rotionI * Yspan, OriginPosition.z);

            if (curX < 0)
            {
                rightToLeft = false;
                leftToRight = true;
            }
        }
    }

    /// <summary>
    /// Keeps x fixed while y = OriginPosition.y + cos(curX)·Yspan·rotionI and curX sweeps 0 to π
    /// and back, so the prop moves between Yspan above and Yspan below its origin. Above has no
    /// effect here, because this method reads rotionI without setting it.
    /// </summary>
    void UpDownByCos()
    {
        if (leftToRight)
        {
            curX += XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Cos(curX) * Yspan;

            this.transform.position = new Vector3(OriginPosition.x, OriginPosition.y + YValue * rotionI, OriginPosition.z);

            if (curX > Mathf.PI)
            {
                rightToLeft = true;
                leftToRight = false;
            }
        }
        else
        {
            curX -= XCoordinateSpeed * Time.deltaTime;

            float YValue = Mathf.Cos(curX) * Yspan;

            this.transform.position = new Vector3(OriginPosition.x, OriginPosition.y + YValue * rotionI, OriginPosition.z);

            if (curX < 0)
            {
                rightToLeft = false;
                leftToRight = true;
            }
        }
    }

    /// <summary>
    /// Moves XEllipse across [−a, a] at XCoordinateSpeed per second and derives y from the ellipse
    /// around R. The left-to-right pass uses R.y + y·rotionI and the return pass R.y − y·rotionI,
    /// which takes the prop round the whole ellipse.
    /// </summary>
    void MotionByEllipse()
    {
        if (Above)
        {
            rotionI = 1;
        }
        else
        {
            rotionI = -1;
        }

        if (leftToRight)
        {
            XEllipse += XCoordinateSpeed * Time.deltaTime;
            // The frame that reaches an end only flips direction; the overshoot is walked back on
            // the next frame.
            if (XEllipse >= a)
            {
                rightToLeft = true;
                leftToRight = false;
            }
            else
            {

                float sqrt = (1 - Mathf.Pow(XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2);
                float YValue = 0;
                if (sqrt > 0)
                {
                    YValue = Mathf.Sqrt((1 - Mathf.Pow(XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2));
                }

                transform.position = new Vector3(R.x + XEllipse, R.y + YValue * rotionI, OriginPosition.z);
            }
        }
        else
        {
            XEllipse -= XCoordinateSpeed * Time.deltaTime;
            if (XEllipse <= -a)
            {
                rightToLeft = false;
                leftToRight = true;
            }
            else
            {

                float sqrt = (1 - Mathf.Pow(XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2);
                float YValue = 0;
                if (sqrt > 0)
                {
                    YValue = Mathf.Sqrt((1 - Mathf.Pow(XEllipse, 2) / Mathf.Pow(a, 2)) * Mathf.Pow(b, 2));
                }

                transform.position = new Vector3(R.x + XEllipse, R.y - YValue * rotionI, OriginPosition.z);
            }
        }
    }
}
