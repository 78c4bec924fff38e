using UnityEngine;
using System.Collections;
using Xunit;
public class ZzDebugTmp : GameTest {
	static IEnumerator Two() { yield return null; yield return new WaitForSeconds(0.5f); }
	[Fact]
	public void Dump() {
		var l = Host.Log;
		Program.BuildScene(@"""Main Camera"" tag=MainCamera Camera Dragger
  DragArea BoxCollider DragCamera
""UI Root""
  Widget UISprite
Model MeshRenderer SZUIRenderQueue(renderQueue=3100) GlobalClassManager
  Part MeshFilter
Tex MeshRenderer Load(obj=@)
Num UILabel NumLabelAnimator
Menu FunctionItem
  FunctionBtn UIButton BoxCollider
    Background UISprite(spriteName=old)
Squirm UISquirm
Spiral SpiralObjectControl
Route
  Path iTweenPath(pathName=p1; nodes=0,0,0,10,0,0,10,10,0)
  Enemy EnemyController(targetiTween=@Path:iTweenPath)
Count CountDownControl
  Three inactive
  Two inactive
  One inactive
MainUI BoxCollider
Check CheckPointMgt
");
		Host.Frame();
		var helper = ModelUIHelper.mount(Find("Model"), Find("UI Root/Widget"));
		Find("Num").GetComponent<NumLabelAnimator>().InitValue(5);
		Find("Num").GetComponent<NumLabelAnimator>().Value = 105;
		var fi = Find("Menu").GetComponent<FunctionItem>(); Function got = null; fi.onFunctionBtnClick = f => got = f; fi.FunctionTarget = new Function { IconName = "ic" };
		CountDownControl.isCountDown = true;
		bool fin = false; var task = new AnimationTask(Two()); task.Finished += m => fin = true;
		var n = new GameObjectNode(Find("Model")); n.addChild(new GameObjectNode(Find("Model/Part"))); n.addChild(null); n.setColor(Color.red); n.setActive(true);
		Vector3 cam0 = Find("Main Camera").transform.position;
		Find("Main Camera/DragArea").SendMessage("OnPress", true); Find("Main Camera/DragArea").SendMessage("OnDrag", new Vector2(100, 0));
		l.Add("cam moved " + (Find("Main Camera").transform.position - cam0));
		Host.Click("Menu/FunctionBtn");
		l.Add("fi got " + (got == null ? "null" : got.IconName));
		for (int i = 0; i < 5; i++) { Host.Run(1); l.Add("t" + i + " num=" + Find("Num").GetComponent<UILabel>().text + " widget=" + Find("UI Root/Widget").transform.localPosition + " enemy=" + Find("Route/Enemy").transform.position + " spiral=" + Find("Spiral").transform.position + " count=" + CountDownControl.isCountDown + " squirm=" + Find("Squirm").transform.localScale + " task=" + task.Running + fin + " rq=" + Find("Model").GetComponent<Renderer>().sharedMaterial.renderQueue); }
		l.Add("sprite " + Find("Menu/FunctionBtn/Background").GetComponent<UISprite>().spriteName + " dur=" + EffectHelper.getDuration(Find("Model")) + " coin=" + CheckPointMgt.coin);
		n.destroy(); Host.Frame(); l.Add("model gone " + (Find("Model") == null));
		ModelUIHelper.unmount(helper);
		System.IO.File.WriteAllLines("/tmp/olderlog.txt", l);
	}
}
