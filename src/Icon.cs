/*
 * Wraps whichever of an Image or a SpriteRenderer sits on this object, so callers set sprite and
 * color the same way for UI and world icons. The Animator is reset after each change. Components
 * are looked up on first use and cached, and an Image is preferred when both exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class Icon : MonoBehaviour {

	private Image _image;
	private SpriteRenderer _spRender;
	private Animator _anim;

	private Image image {
		get {
			// The search runs only while neither renderer is cached, so once one kind is found the
			// other getter stops looking.
			if (_image == null && _spRender == null) {
				_image = GetComponent<Image>();
			}
			
			return _image;
		}
	}
	private SpriteRenderer spRender {
		get {
			if (_image == null && _spRender == null) {
				_spRender = GetComponent<SpriteRenderer>();
			}
			
			return _spRender;
		}
	}
	private Animator anim {
		get {
			if (_anim == null) {
				_anim = GetComponent<Animator>();
				if (_anim == null) {
					Debug.LogError(gameObject.name + " : 没找到  Animator 组件 ");
				}
			}
			return _anim;
		}
	}
	private Sprite sprite {
		get {
			// Checking image first means spRender is searched only when no Image is present.
			if (image != null) {
				return image.sprite;
			} else if (spRender != null) {
				return spRender.sprite;
			} else {
				Debug.LogError(gameObject.name + " : 没找到 Image/SpriteRenderer 组件 ");
				return null;
			}
		}
		// With neither component present, setting does nothing, while getting logs an error.
		set {
			if (image != null) {
				image.sprite = value;
			} else if (spRender != null) {
				spRender.sprite = value;
			} 
		}
	}
	private Color color {
		get {
			if (image != null) {
				return image.color;
			} else if (spRender != null) {
				return spRender.color;
			} else {
				Debug.LogError(gameObject.name + " : 没找到 Image/SpriteRenderer 组件 ");
				return Color.white;
			}
		}
		set {
			if (image != null) {
				image.color = value;
			} else if (spRender != null) {
				spRender.color = value;
			}
		}
	}

	public void SetIcon(Sprite sp) {
		sprite = sp;
        // A null sprite is hidden by making the color fully transparent. Any other sprite resets
        // the tint to white, so this overload discards an earlier color.
        if (sp == null) {
            color = new Color(0, 0, 0, 0);
        } else {
            color = Color.white;
        }
		// Rebind puts the Animator back to its default state after the sprite and color change.
		anim.Rebind();
	}

	public void SetIcon(Color color) {
		this.color = color;
		anim.Rebind();
	}

	public void SetIcon(Sprite sp,Color color) {
		sprite = sp;
		this.color = color;
		anim.Rebind();
	}

	public void SetTrigger(string name) {
		// Triggers are set only while the object is active in the hierarchy.
		if(gameObject.activeInHierarchy){
			anim.SetTrigger(name);
		}
	}

	public void SetLayer(int layer) {
		this.gameObject.layer = layer;
	}

}
