using UnityEngine;

/// <summary>
/// Keeps references to a tile's face and base objects.
/// </summary>
public class Qizi2D : MonoBehaviour
{
	public GameObject qiziFace;
	public GameObject qiziBase;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
