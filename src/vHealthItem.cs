/*
 * Runs a shop trigger that shows and labels a purchase button whenever a collider tagged Player
 * enters it. The button's state depends on this item's type, the Cash entry in the GameManager's
 * player inventory, the player's health, and whether the weapon is owned and has full rounds. When
 * buying or refilling is allowed, the trigger stores itself as the GameManager's currentItem.
 * Leaving the trigger hides the button and clears currentItem. Start must have found the
 * GameManager before any trigger event reads gm.
 */
using System;
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class vHealthItem : MonoBehaviour
{
    public float value;
    public ItemType Item_Type;
    public float item_cost;
    public GameObject hud;
    public GameObject buyButton;
    public Text buyText;
    public int buyid;

    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns null if no object has this exact name, and GetComponent on that
        // null then throws, leaving gm unset for every later trigger.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();        
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders with any other tag are ignored, so the button and currentItem stay as they
        // are.
        if (other.gameObject.tag.Equals("Player"))
        {
            if (Item_Type == ItemType.Drink_Item)
            {
                buyButton.SetActive(true);
                // Full health is checked before cash, so at 100 of 100 health the button shows
                // "Health is full !" and stays disabled however much cash there is.
                if (other.GetComponent<vCharacter>().currentHealth == other.GetComponent<vCharacter>().maxHealth)
                {
                    buyText.text = "Health is full !";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue < item_cost)
                {
                    buyText.text = "Need " + item_cost + "$ to buy";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    buyText.text = "Buy for " + item_cost + "$";
                    buyButton.GetComponent<Button>().interactable = true;
                    // currentItem is set only when the button is interactable; the disabled
                    // branches leave it at its previous value, which is null after an exit.
                    gm.currentItem = this;
                }
            }
            if (Item_Type == ItemType.LockPick)
            {
                buyButton.SetActive(true);
                // Single throws InvalidOperationException unless the inventory has exactly one
                // Cash entry.
                if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue < item_cost)
                {
                    buyText.text = "Need " + item_cost + "$ to buy";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    buyText.text = "Buy LockPick for " + item_cost + "$";
                    buyButton.GetComponent<Button>().interactable = true;
                    gm.currentItem = this;
                }
            }
            if (Item_Type == ItemType.MeleeWeapon)
            {
                buyButton.SetActive(true);
                // buyid indexes MeleeWeaponMeshes, so it must be a valid index into that array. An
                // owned weapon blocks purchase before cash is checked.
                if (gm.playerObject.GetComponent<PlayerScript>().MeleeWeaponMeshes[buyid].isAvailable)
                {
                    buyText.text = "Weapon already have";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue < item_cost)
                {
                    buyText.text = "Need " + item_cost + "$ to buy";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    buyText.text = "Buy for " + item_cost + "$";
                    buyButton.GetComponent<Button>().interactable = true;
                    gm.currentItem = this;
                }
            }
            if (Item_Type == ItemType.ThrowWeapon)
            {
                buyButton.SetActive(true);
                // Cash is checked against the full item_cost before ownership, so with a cost of
                // 40 and 30 cash the button reads "Need 40$ to buy" even for an owned weapon whose
                // refill text would say 20.
                if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue < item_cost)
                {
                    buyText.text = "Need " + item_cost + "$ to buy";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    if (gm.playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[buyid].isAvailable)
                    {
                        if (gm.playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[buyid].roundLeft == gm.playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[buyid].maxRounds)
                        {
                            buyText.text = "Rounds Full";
                            buyButton.GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            // Refill shows half the cost as float division without a "$", so a
                            // cost of 25 reads "Refill for 12.5".
                            buyText.text = "Refill for " + item_cost / 2;
                            buyButton.GetComponent<Button>().interactable = true;
                        }
                    }
                    else
                    {
                        buyText.text = "Buy for " + item_cost + "$";
                        buyButton.GetComponent<Button>().interactable = true;
                    }
                    // This runs in the buy, refill and "Rounds Full" cases, so currentItem is set
                    // even while the button is disabled.
                    gm.currentItem = this;
                }
            }
            if (Item_Type == ItemType.RangedWeapon)
            {
                buyButton.SetActive(true);
                if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue < item_cost)
                {
                    buyText.text = "Need " + item_cost + "$ to buy";
                    buyButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    // Same branching as the throw weapon case, but it indexes RangedWeaponMeshes
                    // with buyid.
                    if (gm.playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[buyid].isAvailable)
                    {
                        if (gm.playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[buyid].roundLeft == gm.playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[buyid].maxRounds)
                        {
                            buyText.text = "Rounds Full";
                            buyButton.GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            buyText.text = "Refill for " + item_cost / 2;
                            buyButton.GetComponent<Button>().interactable = true;
                        }
                    }
                    else
                    {
                        buyText.text = "Buy for " + item_cost + "$";
                        buyButton.GetComponent<Button>().interactable = true;
                    }
                    gm.currentItem = this;
                }
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            // WeaponShop is left out, so leaving such a trigger neither hides the button nor
            // clears currentItem.
            if (Item_Type == ItemType.Drink_Item ||Item_Type == ItemType.LockPick || Item_Type == ItemType.MeleeWeapon || Item_Type == ItemType.ThrowWeapon || Item_Type == ItemType.RangedWeapon)
            {
                buyButton.SetActive(false);
                buyText.text = string.Empty;
                gm.currentItem = null;
            }
        }
    }
    void ActivateItemUse()
    {
        // Turns this object's collider back on so that enter and exit events can fire for it
        // again.
        this.GetComponent<Collider>().enabled = true;
    }

    [SerializeField]
    public TriggerEvents ThisBought;
    [SerializeField]
    public TriggerEvents NoOfBought;
    /// <summary>
    /// A public counter that starts at 0.
    /// </summary>
    public int noOfBought = 0 ;

    /// <summary>
    /// Serializable lets Unity store this parameterless UnityEvent subclass, so listeners for
    /// ThisBought and NoOfBought can be set in the inspector.
    /// </summary>
    [Serializable]
    public class TriggerEvents : UnityEvent
    {
    }
    /// <summary>
    /// OnTriggerEnter has no branch for WeaponShop, so entering such an item's trigger leaves the
    /// button untouched.
    /// </summary>
    public enum ItemType
    {
        Drink_Item,LockPick,MeleeWeapon,ThrowWeapon,RangedWeapon,WeaponShop
    }
}
