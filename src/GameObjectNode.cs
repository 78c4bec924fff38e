/*
 * Wraps GameObjects in a tree whose children list is made lazily by addChild. setColor and destroy
 * walk the tree recursively.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectNode
{
	public GameObject gameObject;
	private List<GameObjectNode> children; // child gameObjectNode

	public GameObjectNode(GameObject obj)
	{
		this.gameObject = obj;
	}

	public GameObject getGameObject(){
		return this.gameObject;
	}

	/// <summary>
	/// Returns null until the first addChild call.
	/// </summary>
	public List<GameObjectNode> getChildren(){
		return this.children;
	}

	public GameObjectNode getChild(int index){
		return this.children[index];
	}

	public void setActive(bool on){
		Utils.setActive (this.getGameObject (), on);
	}

	/// <summary>
	/// Nodes without a renderer are skipped, but their children are still colored unless recursion
	/// is false.
	/// </summary>
	public void setColor(Color color, bool recursion = true){
		if (this.getGameObject ().renderer != null) {
			this.getGameObject ().renderer.material.color = color;
		}

		if (!recursion) {
			return;
		}

		if (this.children != null) {
			foreach(GameObjectNode gon in this.children){
				gon.setColor(color, true); // recursion
			}
		}
	}

	public void addChild( GameObjectNode gon){
		if ( children == null ){
			this.children = new List<GameObjectNode>();
		}
		if ( gon == null ){
			Logger.warn(Module.Framework, "GameObjectNode::addChild failed for already exist it:" + gon);
			return;
		}
		this.children.Add(gon);
	}

	/// <summary>
	/// Children are destroyed depth-first and the list is cleared before this node's own object is
	/// destroyed.
	/// </summary>
	public void destroy(){
		if ( this.children != null ){
			foreach( GameObjectNode gon in this.children ){
				gon.destroy();
			}
			this.children.Clear();
		}
		Utils.destroy( this.gameObject );
	}
}
