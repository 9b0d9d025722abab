/*
 * Keeps a two-way mapping between Zombie objects and the PolygonCollider2D components in their
 * hierarchy. A collider hit can be traced back to its Zombie, and a zombie's colliders can be
 * listed. Register fills both maps, LogOff removes entries, and LocatZombie and GetColliders query
 * them. Release empties everything and drops the singleton. Register creates the maps if they are
 * missing, but LogOff, LocatZombie, GetColliders and Release use them directly, so Init or
 * Register must run before those.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collider管理器;用于碰撞判定;记录僵尸与其碰撞盒的对应关系
/// </summary>
public class ColliderManager
{
    private static ColliderManager instance = null;

    /// <summary>
    /// The manager is created lazily on first access. After Release, the next access builds a fresh
    /// manager whose maps are null.
    /// </summary>
    public static ColliderManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ColliderManager();
            return instance;
        }
    }

    // Collider -> Zombie
    private Dictionary<PolygonCollider2D, Zombie> boxZombieMap;
    /// <summary>
    /// Each list holds colliders in reverse GetComponentsInChildren order, because Register walks
    /// the array backwards.
    /// </summary>
    private Dictionary<Zombie, List<PolygonCollider2D>> zombieboxMap;

    private ColliderManager() { }

    /// <summary>
    /// Init replaces both maps, discarding any earlier registrations; 20 is only the initial
    /// capacity.
    /// </summary>
    public void Init() {
        boxZombieMap = new Dictionary<PolygonCollider2D, Zombie>(20);
        zombieboxMap = new Dictionary<Zombie, List<PolygonCollider2D>>(20);
    }

    public void Register(Zombie zombie) {
        PolygonCollider2D[] boxes = zombie.GetComponentsInChildren<PolygonCollider2D>();
        // A zombie with no colliders is not recorded, so GetColliders returns null for it.
        if (boxes.Length == 0)
            return;
        if (boxZombieMap == null)
            boxZombieMap = new Dictionary<PolygonCollider2D, Zombie>();
        if (zombieboxMap == null)
            zombieboxMap = new Dictionary<Zombie, List<PolygonCollider2D>>();
        for (int i = boxes.Length - 1; i >= 0; i--) {
            if (!boxZombieMap.ContainsKey(boxes[i]))
                boxZombieMap.Add(boxes[i], zombie);
            if (!zombieboxMap.ContainsKey(zombie))
                zombieboxMap.Add(zombie, new List<PolygonCollider2D>());
            // Registering the same zombie twice appends its colliders to the list again.
            // boxZombieMap keeps the first mapping for each collider.
            zombieboxMap[zombie].Add(boxes[i]);
        }
    }

    public void LogOff(Zombie zombie) {
        // Colliders are rescanned from the current hierarchy rather than taken from the stored
        // list. If none are found now, both maps are left untouched.
        PolygonCollider2D[] boxes = zombie.GetComponentsInChildren<PolygonCollider2D>();
        if (boxes.Length == 0)
            return;
        for (int i = boxes.Length - 1; i >= 0; i--) {
            if (boxZombieMap.ContainsKey(boxes[i]))
                boxZombieMap.Remove(boxes[i]);
        }
        zombieboxMap.Remove(zombie);
    }

    /// <summary>
    /// 通过碰撞盒查找碰撞僵尸
    /// </summary>
    public Zombie LocatZombie(PolygonCollider2D _collider) {
        Zombie zombie = null;
        // TryGetValue leaves zombie null when the collider was never registered.
        boxZombieMap.TryGetValue(_collider, out zombie);
        return zombie;
    }

    /// <summary>
    /// 获取僵尸身上的碰撞盒
    /// </summary>
    public List<PolygonCollider2D> GetColliders(Zombie zombie) {
        if (zombie == null)
            return null;
        List<PolygonCollider2D> colliders;
        zombieboxMap.TryGetValue(zombie, out colliders);
        return colliders;
    }

    public void Release() {
        boxZombieMap.Clear();
        foreach (KeyValuePair<Zombie, List<PolygonCollider2D>> pair in zombieboxMap) {
            pair.Value.Clear();
        }
        zombieboxMap.Clear();
        // Clearing the static reference makes the next Instance call construct a new manager.
        instance = null;
    }

}
