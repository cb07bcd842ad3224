using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the hunting weapon picker; it draws weapons from and returns them to the panel's
/// shared stock so hunters cannot share one item.
/// </summary>
public class HumanSelectHuntingCell : MonoBehaviour {

    public Text hunterName;
    public Toggle spearButton, bowButton, slingButton, throwerButton;
    public SkillData spearSkill, bowSkill, slingSkill, throwerSkill;
    private HumanController myHuman;
    private GameObject myAmbushCursor;
    public HumanAmbushSelectPanel myPanel;


    void Start() {
        Transform p = transform.parent;
        if (p) {
            gameObject.transform.localScale = p.localScale; // fixes broken scaling on startup
        }
    }

    void Update () {
	
	}

    void OnDestroy() {
        if (myAmbushCursor) {
            Destroy (myAmbushCursor);
        }
    }

    /// <summary>
    /// Takes the human's current weapon only if the panel still has one free; otherwise falls back
    /// to sling, which draws nothing from stock.
    /// </summary>
    public void SetHuman(ref HumanController thisHuman) {
        myHuman = thisHuman;
        if (thisHuman) {
            // use what weapon the human already had assigned to them (could be none)
            WeaponType thisWeapon = thisHuman.GetWeapon ();
            // A bow needs both a bow and an arrow free, and both are taken together.
            if (thisWeapon == WeaponType.bow && myPanel.HasAvailableWeaponType(ProductsType.bow) && myPanel.HasAvailableWeaponType(ProductsType.arrow)) {
                bowButton.isOn = true;
                myPanel.UseWeaponType (ProductsType.bow);
                myPanel.UseWeaponType (ProductsType.arrow);
            } else if (thisWeapon == WeaponType.spear && myPanel.HasAvailableWeaponType(ProductsType.spear)) {
                spearButton.isOn = true;
                myPanel.UseWeaponType (ProductsType.spear);
            } else if (thisWeapon == WeaponType.spearThrower && myPanel.HasAvailableWeaponType (ProductsType.spear_thrower)) {
                throwerButton.isOn = true;
                myPanel.UseWeaponType (ProductsType.spear_thrower);
            } else {
                thisHuman.SetWeapon (WeaponType.sling);
                slingButton.isOn = true;
            }

            // The cursor is owned by this cell and destroyed with it in OnDestroy.
            myAmbushCursor = Instantiate (Resources.Load ("UI/AmbushCursorObject"), thisHuman.gameObject.transform.position, transform.rotation) as GameObject;
            if (myAmbushCursor) {
                HumanAmbushTarget hat = myAmbushCursor.GetComponentInChildren<HumanAmbushTarget>();
                if (hat) {
                    hat.SetHuman (myHuman);
                }
            }

            // Buttons for unlearned weapons stay disabled; level 1 is the minimum to use a weapon.
            throwerButton.interactable = (thisHuman.myHumanInfo.HasSkill (throwerSkill, 1));
            slingButton.interactable = (thisHuman.myHumanInfo.HasSkill (slingSkill, 1));
            spearButton.interactable = (thisHuman.myHumanInfo.HasSkill (spearSkill, 1));
            bowButton.interactable = (thisHuman.myHumanInfo.HasSkill (bowSkill, 1));
        }

    }

    /// <summary>
    /// Toggle callbacks fire on both on and off; only the turning-on call moves stock.
    /// </summary>
    public void SelectSpear() {
        if (myHuman) {
            myHuman.StatusDisplayMyInfo();
            if (spearButton.isOn) {
                if (myHuman.GetWeapon () != WeaponType.spear) {
					// Returns the old weapon before taking the new one.
					ReturnCurrentWeapon ();
                    myPanel.UseWeaponType (ProductsType.spear);
                }
                myHuman.SetWeapon (WeaponType.spear);
            }
        }
    }
    public void SelectSpearThrower() {
        if (myHuman) {
            myHuman.StatusDisplayMyInfo();
            if (throwerButton.isOn) {
                if (myHuman.GetWeapon () != WeaponType.spearThrower) {
					ReturnCurrentWeapon ();
					myPanel.UseWeaponType (ProductsType.spear_thrower);
                }
                myHuman.SetWeapon (WeaponType.spearThrower);
            }
        }
    }
    public void SelectBow() {
        if (myHuman) {
            myHuman.StatusDisplayMyInfo();
            if (bowButton.isOn) {
                if (myHuman.GetWeapon () != WeaponType.bow) {
					// As in SetHuman, the bow is taken with an arrow.
					ReturnCurrentWeapon ();
                    myPanel.UseWeaponType (ProductsType.bow);
                    myPanel.UseWeaponType (ProductsType.arrow);
                }
                myHuman.SetWeapon (WeaponType.bow);
            }
        }
    }
    public void SelectSling() {
        if (myHuman) {
            myHuman.StatusDisplayMyInfo();
            if (slingButton.isOn) {
                // Sling takes nothing from stock, so only the previous weapon (a bow with its
                // arrow) is returned.
                if (myHuman.GetWeapon () != WeaponType.sling) {
					ReturnCurrentWeapon ();
                }
                myHuman.SetWeapon (WeaponType.sling);
            }
        }
    }

    public void OnSelectMarker() {
    }

	/// <summary>
	/// Gives the held weapon back to the panel's stock, a bow with its arrow; a sling maps to none,
	/// so nothing is returned for it.
	/// </summary>
	private void ReturnCurrentWeapon() {
		if (myHuman.GetWeapon () == WeaponType.bow) {
			myPanel.ReturnWeaponType (ProductsType.arrow);
		}
		myPanel.ReturnWeaponType (GetWeaponProductForWeaponType(myHuman.GetWeapon ()));
	}

	/// <summary>
	/// Sling and any other type map to none.
	/// </summary>
	private ProductsType GetWeaponProductForWeaponType(WeaponType thisType) {
		if (thisType == WeaponType.spear) {
			return ProductsType.spear;
		} else if (thisType == WeaponType.spearThrower) {
			return ProductsType.spear_thrower;
		} else if (thisType == WeaponType.bow) {
			return ProductsType.bow;
		}
		return ProductsType.none;
	}

	/// <summary>
	/// Call after stock changes; the selected button is left as is so a hunter keeps the weapon
	/// already held.
	/// </summary>
	public void UpdateHuntingCell() {
		// if we don't have bows then disable button that is not selected
		if (!bowButton.isOn && myHuman && myHuman.myHumanInfo.HasSkill (bowSkill, 1)) {
			if (myPanel.HasAvailableWeaponType (ProductsType.bow) && myPanel.HasAvailableWeaponType (ProductsType.arrow)) {
				// let human select bow
				bowButton.interactable = true;
			} else {
				// don't let human select bow
				bowButton.interactable = false;
			}
		}
		// if we don't have spears then disable button that is not selected
		if (!spearButton.isOn && myHuman && myHuman.myHumanInfo.HasSkill (spearSkill, 1)) {
			if (myPanel.HasAvailableWeaponType (ProductsType.spear)) {
				// let human select spear
				spearButton.interactable = true;
			} else {
				// don't let human select spear
				spearButton.interactable = false;
			}
		}
		// if we don't have spear throwers then disable button that is not selected
		if (!throwerButton.isOn && myHuman && myHuman.myHumanInfo.HasSkill (throwerSkill, 1)) {
			if (myPanel.HasAvailableWeaponType (ProductsType.spear_thrower)) {
				// let human select spear thrower
				throwerButton.interactable = true;
			} else {
				// don't let human select spear thrower
				throwerButton.interactable = false;
			}
		}
	}
}
