/*
 * Stretches BgObject at start so the sprite on this object, measured in world units, spans the
 * main orthographic camera's whole view; without a SpriteRenderer nothing changes.
 */
using UnityEngine;

public class SampleBgScaleScript : MonoBehaviour
{
	public GameObject BgObject;

	private void Start()
	{
		var sprite = this.GetComponent<SpriteRenderer>();
		if (sprite == null) return;

		this.BgObject.transform.localScale = new Vector3(1f, 1f, 1f);

		var spriteSizeX = sprite.sprite.bounds.size.x;
		var spriteSizeY = sprite.sprite.bounds.size.y;

		var screenSizeY = Camera.main.orthographicSize * 2.0f;
		// Orthographic size is half the view height: size 5 on a 1920x1080 screen gives 10 by
		// about 17.78 units, so a 4 by 2 sprite gets scale 4.44 by 5, with z left at the 1 set
		// above.
		var screenSizeX = screenSizeY / Screen.height * Screen.width;

		var scale = this.BgObject.transform.localScale;
		scale.Set(screenSizeX / spriteSizeX, screenSizeY / spriteSizeY, this.BgObject.transform.localScale.z);
		this.BgObject.transform.localScale = scale;
	}
}
