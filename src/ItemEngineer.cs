/*
 * A networked pickup that adds Quantity to the local engineer's BoulonQuantity or KeyQuantity when
 * the owning player's car drives through it. It then asks the master client to remove it across
 * the network.
 */
using Photon.Pun;
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemEngineer : MonoBehaviourPunCallbacks
{
    public ItemEngineerType ItemType;
    public int Quantity;

    public PopItem LinkedSpawner;
    public AudioSource BonusSound;
    private void OnTriggerEnter(Collider other)
    {
        BuddyController car = other.GetComponent<BuddyController>();
        if(car == null)
        {
            return;
        }
        // Only the client that owns the car credits currency, so other clients that see the same
        // collision do not credit their own engineer.
        if(car.photonView.IsMine)
        {
            if (ItemType == ItemEngineerType.IE_Boulon)
            {
                SingletonCO<EngineerController>.Instance.EarnBoulons(Quantity);
            }
            else
            {
                SingletonCO<EngineerController>.Instance.EarnKeys(Quantity);
            }
            Debug.Log("Play Bonus Sound");
            FMODUnity.RuntimeManager.PlayOneShot("event:/SFX/BoulonBonus");
            photonView.RPC("ItemCollected", RpcTarget.MasterClient);

        }

        // PopItem sets LinkedSpawner on the client that spawned the item; the call lets the
        // spawner restart its timer.
        if (LinkedSpawner != null)
        {
            LinkedSpawner.ItemTriggerred();
        }

    }

    [PunRPC]
    public void ItemCollected()
    {
        if(PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.Destroy(gameObject);
        } 
    }
}
