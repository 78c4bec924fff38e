using UnityEngine;
/// <summary>
/// 数值label控制
/// </summary>
public class ValueLabelController : MonoBehaviour {

	public float TimeSpan = 10;
	public float ColorSpeed = 0.005f;

	private UIWidget widget;

	private Color curColor;
	// Use this for initialization
	void Start () {
		widget = GetComponent <UIWidget>();

		iTween.MoveTo(gameObject , new Vector3(transform.position.x , transform.position.y + 0.2f , transform.position.z) , TimeSpan);
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha drops by ColorSpeed each frame, not each second: at 0.005 it takes 200 frames to
		// reach zero.
		if(widget.color.a > 0){
			curColor = new Color(widget.color.r , widget.color.g , widget.color.b , widget.color.a - ColorSpeed);
			widget.color = curColor;
		}else{
			Destroy(gameObject);
		}
	}
}
