/*
 * Gives the player ammo on contact, then plays this pickup's sound, hides it and disables the
 * collider. The object is destroyed two seconds later so the sound can finish.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
    GameManager GM;
    PlayerScript PS;

    public W_AmmoPickUp[] W_APU;

    private void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        PS = GM.playerObject.GetComponent<PlayerScript>();
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
            if(W_APU.Length > 0)
            {
                for(int x = 0; x< W_APU.Length; x ++)
                {
                    // WA_ID serves both as the index into PlayerWeapons and as the ID passed to
                    // AmmoIncrement.
                    PS.PlayerWeapons[W_APU[x].WA_ID].AmmoIncrement(W_APU[x].WA_ID, W_APU[x].PickUpAmmoQuantity);
                }
            }
            gameObject.GetComponent<AudioSource>().Play();
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponentInParent<Collider>().enabled = false;
            Destroy(gameObject,2);
        }
    }
}

[System.Serializable]
public class W_AmmoPickUp
{
    public int WA_ID;
    public int PickUpAmmoQuantity;
}
