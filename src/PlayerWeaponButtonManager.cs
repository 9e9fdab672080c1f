/*
 * Drives the weapon HUD and the inventory button lists that feed it. The manager publishes itself
 * in PWBM_Instance during Awake, and each WS_InventoryContent and WS_InventoryItem copies that
 * reference in Start, so the manager must be awake first. A pressed item forwards its ID and kinds
 * to PlayerScript.WS_SwitchInventoryWeapon and then moves its list's highlight. AddItemButton
 * builds the buttons and stores each one back on its PlayerWeaponObject, whose Switch later drives
 * this HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon HUD: the two inventory lists (melee/ranged and throwable) with a selection highlight
/// each, the use buttons of each weapon kind, the current weapon's icon and the ammo slot rings.
/// </summary>
public class PlayerWeaponButtonManager : MonoBehaviour
{
    /// <summary>
    /// Holds the most recent instance to run Awake; the list and item components read it.
    /// </summary>
    public static PlayerWeaponButtonManager PWBM_Instance;

    [Header("========== INVENTORY ==========")]
    public WS_InventoryContent WS_MR_IC;
    public WS_InventoryContent WS_T_IC;
    public GameObject WS_ItemButtonPrefab;
    public RectTransform MR_Selection;
    public RectTransform T_Selection;

    [Header("========== BUTTONS ==========")]
    public GameObject HH_Button;
    public GameObject HH_SpecialAttack;
    public GameObject MW_ButtonHolder, RW_ButtonHolder, TW_ButtonHolder;
    public GameObject MW_UseButton, RW_UseButton, TW_UseButton;
    public Image CurrentWeaponImage;

    [Header("========== AMMO ==========")]
    public Text RW_AmmoCount;
    /// <summary>
    /// Set to 0 by PlayerWeaponObject.Switch for fists and melee weapons; nothing in this class
    /// reads it.
    /// </summary>
    public float ammoBar_newFillAmount;
    public AmmoSlotHolder RW_AmmoSlotHolder, TW_AmmoSlotHolder;
    public GameObject RW_AmmoSlotPrefab, TW_AmmoSlotPrefab;

    PlayerScript PS;

    void Awake()
    {
        PWBM_Instance = this;
        // Needs a GameObject named "GameManager" whose playerObject carries a PlayerScript when
        // this Awake runs.
        PS = GameObject.Find("GameManager").GetComponent<GameManager>().playerObject.GetComponent<PlayerScript>();
    }

    /// <summary>
    /// Only forwards to the player; the highlight is moved separately by SetSelectionUI.
    /// </summary>
    public void OnInventoryItemPressed(int _ID, PlayerWeaponObject.WeaponType _WType, WS_InventoryItem.HandToHandType _HHType)
    {
        PS.WS_SwitchInventoryWeapon(_ID, _WType, _HHType);
    }

    /// <summary>
    /// Moves the highlight of the list the button belongs to onto it: the throwable list for
    /// throwables and the fists' throw button, the melee/ranged list for the rest. A press by the
    /// player and a selection made by code look the same.
    /// </summary>
    public void SetSelectionUI(PlayerWeaponObject.WeaponType _WType, WS_InventoryItem.HandToHandType _HHType, RectTransform _Button, bool _isPressed)
    {
        RectTransform selection = MR_Selection;
        if (_WType == PlayerWeaponObject.WeaponType.ThrowableWeapon || _HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
        {
            selection = T_Selection;
        }

        // Parented to the button so it follows the list when it scrolls.
        selection.SetParent(_Button, false);
        // Zeroing the anchored position puts the highlight at its anchors inside the new parent
        // button.
        selection.anchoredPosition = Vector2.zero;
        selection.gameObject.SetActive(true);
    }

    /// <summary>
    /// Every item in both lists must carry a Button component, or the loop throws.
    /// </summary>
    public void SetButtonInteractibility(bool _Interactable)
    {
        foreach (WS_InventoryItem item in WS_MR_IC.ItemButtons)
        {
            item.GetComponent<Button>().interactable = _Interactable;
        }
        foreach (WS_InventoryItem item in WS_T_IC.ItemButtons)
        {
            item.GetComponent<Button>().interactable = _Interactable;
        }
    }

    /// <summary>
    /// Hides the fist, melee and ranged buttons. The throwable buttons are left alone, since a
    /// throwable is carried beside any of the others.
    /// </summary>
    public void DisableAllButtons()
    {
        HH_Button.SetActive(false);
        HH_SpecialAttack.SetActive(false);
        MW_ButtonHolder.SetActive(false);
        RW_ButtonHolder.SetActive(false);
    }

    /// <summary>
    /// Limit and current count pass through unchanged; building the slot rings is left to the
    /// ranged or throwable AmmoSlotHolder.
    /// </summary>
    public void Instantiate_RWAmmoSlots(int _Limit, int _Current)
    {
        RW_AmmoSlotHolder.AddAmmoSlots(RW_AmmoSlotPrefab, _Limit, _Current);
    }

    public void Instantiate_TWAmmoSlots(int _Limit, int _Current)
    {
        TW_AmmoSlotHolder.AddAmmoSlots(TW_AmmoSlotPrefab, _Limit, _Current);
    }

    /// <summary>
    /// PlayerWeaponObject calls this after each ranged shot, passing the rounds left.
    /// </summary>
    public void Deplete_RWAmmoSlot(int _Limit, int _Current)
    {
        RW_AmmoSlotHolder.DepleteAmmoSlot(_Limit, _Current);
    }

    public void Deplete_TWAmmoSlot(int _Limit, int _Current)
    {
        TW_AmmoSlotHolder.DepleteAmmoSlot(_Limit, _Current);
    }
}

/// <summary>
/// One inventory list. The buttons it creates are kept in ItemButtons in creation order, and
/// SetButtonInteractibility walks them.
/// </summary>
public class WS_InventoryContent : MonoBehaviour
{
    public PlayerWeaponButtonManager PWBM;
    public List<WS_InventoryItem> ItemButtons;
    void Start()
    {
        PWBM = PlayerWeaponButtonManager.PWBM_Instance;
    }

    public void AddItemButton(int _ID, Sprite _Icon, PlayerWeaponObject.WeaponType _WType,
        GameObject _ButtonPrefab, WS_InventoryItem.HandToHandType _HHType, PlayerWeaponObject _pwo)
    {
        GameObject _ItemButton = Instantiate(_ButtonPrefab, this.transform);
        _ItemButton.transform.localScale = Vector3.one;
        ItemButtons.Add(_ItemButton.GetComponent<WS_InventoryItem>());
        _ItemButton.GetComponent<WS_InventoryItem>().InitializeItemButton(_ID, _Icon, _WType, _HHType, _pwo);

        // The weapon keeps a reference to its button. Fists can appear in both lists, so their
        // button goes into W_HH_MR_InventoryButton or W_HH_T_InventoryButton according to _HHType,
        // and a fist button with HandToHandType.None is stored nowhere. The other kinds share
        // W_MRT_InventoryButton.
        if (_pwo.W_Type == PlayerWeaponObject.WeaponType.HandToHand)
        {
            if (_HHType == WS_InventoryItem.HandToHandType.HH_MeleeRanged)
            {
                _pwo.W_HH_MR_InventoryButton = _ItemButton.GetComponent<WS_InventoryItem>();
            }
            else if (_HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
            {
                _pwo.W_HH_T_InventoryButton = _ItemButton.GetComponent<WS_InventoryItem>();
            }
        }
        else if((_pwo.W_Type == PlayerWeaponObject.WeaponType.MeleeWeapon) 
            || (_pwo.W_Type == PlayerWeaponObject.WeaponType.RangedWeapon) 
            || (_pwo.W_Type == PlayerWeaponObject.WeaponType.ThrowableWeapon))
        {
            _pwo.W_MRT_InventoryButton = _ItemButton.GetComponent<WS_InventoryItem>();
        }
    }
}
/// <summary>
/// One inventory button. InitializeItemButton sets what it represents, and a press sends that to
/// the manager it took from the static instance in Start.
/// </summary>
public class WS_InventoryItem : MonoBehaviour
{
    public enum HandToHandType { None, HH_MeleeRanged, HH_Throwable } 
    public HandToHandType HH_Type;
    public PlayerWeaponObject.WeaponType W_Type;
    public int Item_ID;
    public Image Item_Icon;
    public PlayerWeaponButtonManager PWBM;
    public PlayerWeaponObject PWO;
    void Start()
    {
        PWBM = PlayerWeaponButtonManager.PWBM_Instance;
    }

    public void InitializeItemButton(int _ID, Sprite _Icon, PlayerWeaponObject.WeaponType _WType, HandToHandType _HHType, PlayerWeaponObject _pwo)
    {
        Item_ID = _ID;
        Item_Icon.sprite = _Icon;
        W_Type = _WType;
        HH_Type = _HHType;
        PWO = _pwo;
    }

    /// <summary>
    /// The pressed and not-pressed handlers make the same two calls and differ only in the
    /// _isPressed flag handed to SetSelectionUI.
    /// </summary>
    public void OnItemButtonPressed()
    {
        PWBM.OnInventoryItemPressed(Item_ID, W_Type, HH_Type);
        PWBM.SetSelectionUI(W_Type, HH_Type, gameObject.GetComponent<RectTransform>(), true);
    }

    public void OnItemButtonPressedButNotPressed()
    {
        PWBM.OnInventoryItemPressed(Item_ID, W_Type, HH_Type);
        PWBM.SetSelectionUI(W_Type, HH_Type, gameObject.GetComponent<RectTransform>(), false);
    }
}
