/*
 * Spawns enemies from enemyPrefabs in turn, as children of this node. Each starts at enterSpot and
 * slides to the node's local origin over 0.4 s.
 */
using UnityEngine;
using Aya.Events;

public class EnemyNode : MonoListener
{
    public Enemy[] enemyPrefabs;
    public Transform enterSpot;

    Enemy currentEnemy;

    void Start()
    {
    }

    public void SpawnNewEnemy()
    {
        NewEnemy();

        currentEnemy.transform.position = enterSpot.position;
        currentEnemy.transform.TweenLocalPos(Vector3.zero, 1f).setTime(0.4f).setEaseOutQuad();
    }

    /// <summary>
    /// Wraps to zero after the last prefab, so three prefabs spawn 0, 1, 2, 0 and so on;
    /// enemyPrefabs must not be empty.
    /// </summary>
    int enemyIndex = 0;
    public void NewEnemy()
    {
        var prefab = enemyPrefabs[enemyIndex];

        currentEnemy = Instantiate(prefab, transform);

        enemyIndex++;
        if (enemyIndex >= enemyPrefabs.Length) enemyIndex = 0;
    }

}
