using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A container that creates and lists inventory buttons.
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

        // Fists get up to two buttons, melee/ranged and throwable, so each goes in its own field;
        // other types use the single MRT field.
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
/// One inventory button. It hands its ID, type and hand-to-hand mode to the button manager.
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

    public void OnItemButtonPressed()
    {
        PWBM.OnInventoryItemPressed(Item_ID, W_Type, HH_Type);
        PWBM.SetSelectionUI(W_Type, HH_Type, gameObject.GetComponent<RectTransform>(), true);
    }

    /// <summary>
    /// Same selection as a press; the final false is the only difference passed to SetSelectionUI.
    /// </summary>
    public void OnItemButtonPressedButNotPressed()
    {
        PWBM.OnInventoryItemPressed(Item_ID, W_Type, HH_Type);
        PWBM.SetSelectionUI(W_Type, HH_Type, gameObject.GetComponent<RectTransform>(), false);
    }
}
