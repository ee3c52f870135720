/*
 * Tracks a button's state as combinable bit flags and shows it on the attached UISprite, either by
 * swapping sprite names or, in alpha-only mode, by changing transparency. Normal|Selected, for
 * example, is 0x09. The toggle and set methods change one flag and redraw, but setState only
 * stores the value, so callers must call updateDisplay afterwards. Drawers and drawer items use
 * setSelected to mark the chosen entry.
 */
using UnityEngine;
using System;

//Flag
[Flags] public enum UIControlState { Normal = 0x01, Highlighted = 0x02, Disabled = 0x04, Selected = 0x08 }

public class UIControlStateManager : MonoBehaviour {
	public string spriteNormal;
	public string spriteHighlighted;
	public string spriteDisabled;
	public string spriteSelected;

	public float alphaNormal = .5f;
	public float alphaSelected = 1;
    public bool alphaOnlyMode;

	UIControlState _state;
	 
	UISprite spriteComponent;

	// Use this for initialization
	void Awake () {
		spriteComponent = GetComponent<UISprite>();
		// Draws the Normal look at once so the sprite matches the state before any input.
		_state = UIControlState.Normal;
		updateDisplay();
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Replaces all flags at once and does not redraw.
	/// </summary>
	public void setState(UIControlState state) {
		_state = state;
	}

	public UIControlState getState() {
		return _state;
	}
	
	/// <summary>
	/// Each test uses bitwise AND, so several can be true together; Highlighted|Selected (0x0A)
	/// answers true to both isHighlighted and isSelected.
	/// </summary>
	public bool isNormal() {
		if((_state&UIControlState.Normal) != 0)
			return true;

		return false;
	}
	
	public bool isHighlighted() {
		if((_state&UIControlState.Highlighted) != 0)
			return true;

		return false;
	}
	
	public bool isDisabled() {
		if((_state&UIControlState.Disabled) != 0)
			return true;

		return false;
	}
	
	public bool isSelected() {
		if((_state&UIControlState.Selected) != 0)
			return true;

		return false;
	}
	
	/// <summary>
	/// Flips only the Normal bit. A state with no bits still draws the normal sprite, because
	/// updateDisplay falls through to it.
	/// </summary>
	public void toggleNormal() {
		if(isNormal())
			_state &= ~UIControlState.Normal;
		else
			_state |= UIControlState.Normal;

		updateDisplay();

	}
	
	public void toggleHighlighted() {
		if(isHighlighted())
			_state &= ~UIControlState.Highlighted;
		else
			_state |= UIControlState.Highlighted;

		updateDisplay();
	}
	
	public void toggleDisabled() {
		if(isDisabled()) {
			setDisabled(false);
		} else {
			setDisabled(true);
		}

		updateDisplay();
	}
	
	/// <summary>
	/// Setting or clearing Disabled always clears Selected, so the button shows as selected again
	/// only after setSelected(true).
	/// </summary>
	public void setDisabled(bool isDisabled) {
		if(isDisabled) {
			_state |= UIControlState.Disabled;
		} else {
			_state &= ~UIControlState.Disabled;
		}

		setSelected(false);

		updateDisplay();
	}
	
	/// <summary>
	/// Goes through setSelected, which does the redraw.
	/// </summary>
	public void toggleSelected() {
		if(isSelected()) {
			setSelected(false);
		} else {
			setSelected(true);
		}
	}
	
	public void setSelected(bool isSelected) {
		if(isSelected) {
			_state |= UIControlState.Selected;
		} else {
			_state &= ~UIControlState.Selected;
		}

		updateDisplay();
	}

	/// <summary>
	/// Order of precedence is Selected, then Disabled, then Highlighted, then Normal; for example
	/// Disabled|Selected shows spriteSelected. In alpha-only mode only Selected differs, using
	/// alphaSelected (1 by default) against alphaNormal (0.5) for every other state. Nothing is
	/// drawn without a UISprite.
	/// </summary>
	public void updateDisplay() {

		if(spriteComponent != null)
		{
            if (!alphaOnlyMode)
            {

                if (isSelected())
                {
                    spriteComponent.spriteName = this.spriteSelected;
                }
                else if (isDisabled())
                {
                    spriteComponent.spriteName = this.spriteDisabled;
                }
                else if (isHighlighted())
                {
                    spriteComponent.spriteName = this.spriteHighlighted;
                }
                else
                {
                    spriteComponent.spriteName = this.spriteNormal;
                }
            }
            else if (alphaOnlyMode)
            {
                if (isSelected())
                {
                    spriteComponent.alpha = this.alphaSelected;
                }
                else if (isDisabled())
                {
                    spriteComponent.alpha = this.alphaNormal;
                }
                else if (isHighlighted())
                {
                    spriteComponent.alpha = this.alphaNormal;
                }
                else
                {
                    spriteComponent.alpha = this.alphaNormal;
                }
            }
        }
	}


}
