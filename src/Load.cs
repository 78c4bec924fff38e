using UnityEngine;

public class Load : MonoBehaviour {
    Texture2D _tex;

	private string imgUrl = string.Empty;

    public GameObject obj;

    // Use this for initialization
    void LoadImg()
    {
        // Loaded in Awake so the texture exists before Start assigns it. Resources.Load gives null
        // if no asset named map-test is in a Resources folder.
        _tex = (Texture2D)Resources.Load("map-test");
        print(_tex);
    }

    void Awake()
    {
        LoadImg();
    }

    // Use this for initialization
    void Start () {
        obj.renderer.material.mainTexture = _tex;
    }
	
	// Update is called once per frame
	void Update ()
    {
        print(_tex);
    }

}
