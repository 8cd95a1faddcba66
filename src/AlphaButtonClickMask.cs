/*
 * Filters UI raycasts on an Image so that clicks register only where its sprite texture is opaque
 * enough. Start checks that the texture can be read, and IsRaycastLocationValid maps each hit
 * point to a texture coordinate.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{

	protected Image  _image;

	public void Start()
	{
		_image = GetComponent<Image>();
		Texture2D tex = _image.sprite.texture;
		var invalid = false;
		if (tex != null)
		{
			try
			{
				tex.GetPixels32();
			}
			catch (UnityException e)
			{
				Debug.LogError(e.Message);
				invalid = true;
			}
		}
		else
		{
			invalid = true;
		}
		if (invalid)
		{
			Debug.LogError("This script need an Image with a readbale Texture2D to work.");
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		Vector2 local;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);


		// With local values from -width to 0 (a top-right pivot), r runs from 0 to 1; for example,
		// local.x = -25 in a 100-wide rect gives r.x = 0.75.
		var r = new Vector2(1 + local.x/_image.rectTransform.rect.width,1+ local.y/_image.rectTransform.rect.height);
	
		var pos = new Vector2(_image.sprite.rect.x + r.x * _image.sprite.rect.width, _image.sprite.rect.y + r.y * _image.sprite.rect.height);
	
		pos.x /= _image.sprite.texture.width;
		pos.y /= _image.sprite.texture.height;
	
		var c = _image.sprite.texture.GetPixelBilinear(pos.x, pos.y);

		// An alpha of 0.1 or lower rejects the hit.
		return c.a > 0.1f;
	}
}
