using UnityEngine;

/// <summary>
/// One tile: its place, colour and order, and whether it is active, selected, hinted and turning.
/// Its face and base are the objects that the tile's Qizi2D holds.
/// </summary>
public class CCQizi : MonoBehaviour
{
	public GameObject gameObjectQizi;
	public float fScale;
	public float fscaleby;
	public int iPosition;
	public int iOrder;
	public int iColor;
	public int iSub;
	public int iArrayIndex;
	public int iNaturalOrder;
	public bool bActive;
	public bool bSelected;
	public bool bMatched;
	public bool bHinted;
	public bool bShowingOff;
	public int iCXMove, iCYMove;
	public int iXMove, iYMove;
	public bool bRotating;

	public GameObject qiziFaceSprite
	{
		get { return GetComponent<Qizi2D>().qiziFace; }
	}

	public GameObject qiziBaseSprite
	{
		get { return GetComponent<Qizi2D>().qiziBase; }
	}

	// Update is called once per frame
	void Update ()
	{
		// A turning tile turns one degree a frame about its upright axis.
		if (bRotating)
		{
			transform.Rotate(0, 1, 0);
		}
	}

	public void SetQiziTheGameObject(GameObject obj)
	{
		gameObjectQizi = obj;
	}

	public void RotateQizi(bool bRotate)
	{
		bRotating = bRotate;
	}

	public void SetToSelectedColor(bool bSelectedColor)
	{
		Color c = bSelectedColor ? Color.yellow : Color.white;
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sr.color = c;
		}
	}

	public void SetToBackDirectly()
	{
		qiziFaceSprite.SetActive(false);
	}
}
