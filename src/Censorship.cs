/*
 * Holds one entry's id, name, lock flag, a prop, a list of props and a monster, each behind a
 * plain read-write property with no checks; the Start and Update hooks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Censorship : MonoBehaviour {            
    private int id;         
    /// <summary>
    /// Inside this class name means this field, hiding the inherited Object.name, so Name neither
    /// reads nor renames the GameObject.
    /// </summary>
    private string name;    
    private bool isLock;    
    private Prop prop;   
    private List<Prop> list; 
    private Monster m_monster;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public bool IsLock
    {
        get { return isLock; }
        set { isLock = value;}
    }

    public Prop Prop
    {
        get { return prop; }
        set { prop = value; }
    }

    public List<Prop> List
    {
        get { return list; }
        set { list = value; }
    }

    public Monster monster
    {
        get { return m_monster; }
        set { m_monster = value; }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}   
}
