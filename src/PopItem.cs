/*
 * Spawns a networked engineer pickup, chosen at random from a weighted table, at intervals; it
 * runs only on the master client during the race. The countdown runs only while _itemTriggered is
 * set. The flag starts set, is cleared when an item spawns and is set again when that item calls
 * ItemTriggerred on pickup, so the next delay begins only after the previous item is picked up.
 */
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PopItem : MonoBehaviour
{
    [SerializeField]
    public List<ItemProba> AllItemProbas;

    public Vector2 FirstDelayBetweenSpawns;
    public Vector2 BasicDelayBetweenSpawns;

    private float _timerSpawn;
    private bool _itemTriggered;

    private void Start()
    {
        // The first delay is drawn between FirstDelayBetweenSpawns.x and .y; later delays use
        // BasicDelayBetweenSpawns.
        _timerSpawn = Random.Range(FirstDelayBetweenSpawns.x, FirstDelayBetweenSpawns.y);
        _itemTriggered = true;
    }

    private void Update()
    {
        if (Photon.Pun.PhotonNetwork.IsMasterClient && SingletonCO<GameDatas>.Instance.GamePhase == GameSituation.Racing)
        {

            if (_itemTriggered)
            {
                _timerSpawn -= Time.deltaTime;
            }

            if (_timerSpawn <= 0)
            {
                // Cleared before the spawn, which sets it back when no entry is picked, so the timer
                // keeps running and the spawner tries again.
                _itemTriggered = false;
                SpawnItem();
                _timerSpawn = Random.Range(BasicDelayBetweenSpawns.x, BasicDelayBetweenSpawns.y);
            }
        }
    }

    private void SpawnItem()
    {
        // Integer arguments make this a whole number from 0 to 99, used as a roll against the
        // SpawnProba weights.
        float totalProba = Random.Range(0, 100);
        ItemEngineer prefabItemEngineer = GetItemEngineer(totalProba);

        if (prefabItemEngineer == null)
        {
            Debug.LogError("Can't Spawn EngineerItem");
            _itemTriggered = true;
            return;
        }

        ItemEngineer instItemEngineer = Photon.Pun.PhotonNetwork.Instantiate(prefabItemEngineer.name, this.transform.position, this.transform.rotation).GetComponent<ItemEngineer>();
        instItemEngineer.LinkedSpawner = this;

        // Repeats the GetItemEngineer walk with the same roll, so Quantity comes from the same
        // entry as the prefab.
        for (int i = 0; i < AllItemProbas.Count; i++)
        {
            if (totalProba < AllItemProbas[i].SpawnProba)
            {
                instItemEngineer.Quantity = AllItemProbas[i].Quantity;
                return;
            }
            else
            {
                totalProba -= AllItemProbas[i].SpawnProba;
            }
        }

    }

    public void ItemTriggerred()
    {
        _itemTriggered = true;
    }

    private ItemEngineer GetItemEngineer(float proba)
    {
        ItemEngineer engineerItemToSpawn = null;

        // Subtracts each weight in turn until the roll falls below one. Example: with weights 50,
        // 30, 20 and roll 65, 65 is not below 50, leaving 15, which is below 30, so the second
        // entry wins. When the roll is at least the sum of all weights, nothing is chosen.
        for (int i = 0; i < AllItemProbas.Count; i++)
        {
            if (proba < AllItemProbas[i].SpawnProba)
            {
                engineerItemToSpawn = AllItemProbas[i].ItemGameObject;
                break;
            }
            else
            {
                proba -= AllItemProbas[i].SpawnProba;
            }
        }

        if (engineerItemToSpawn == null)
        {
            Debug.LogError("Can't Choose an ItemProba in " + gameObject.name);
        }

        return engineerItemToSpawn;
    }
}
