/*
 * Keeps a fixed, serialized pool of projectiles and hands them out for shots. ShootProjectile
 * takes the first free entry, places it at the given pose and fires it. When every entry is busy,
 * the shot is dropped and an error is logged. Only in-use entries get awareness updates, and a
 * level load resets those same entries.
 */
using UnityEngine;

public class ProjectileManager : Manager<ProjectileManager> {

    [SerializeField]
    private WeaponProjectile[] arrows;

    #region unity events
    
    // Use this for initialization
    private void Awake()
    {
        // Subscribing in Awake means in-use projectiles are reset each time a level starts
        // loading.
        SceneController.OnLevelLoading += OnLevelLoading;
	}
	
    #endregion

    #region Public Manager Calls
    
    public static void UpdateAwareness(Character character)
    {
        for (int i = 0; i < Instance.arrows.Length; i++)
        {
            if (Instance.arrows[i].inUse)
                Instance.arrows[i].UpdateAwareness(character);
        }
    }

    public static void ShootProjectile(Vector3 pos, Quaternion rot,Character owner, WeaponRangedStats stats, bool collide = true)
    {
        WeaponProjectile newArrow = Instance.PopArrow();
        if(newArrow)
        {
            newArrow.transform.position = pos;
            newArrow.transform.rotation = rot;

            newArrow.ShootProjectile(owner, stats, collide);
        }
        else
        {
            Debug.LogError("Can't get an arrow from the manager!");
        }
    }

    #endregion

    #region Helper Functions

        /// <summary>
        /// Scans the array in order and claims the first free entry by setting inUse before
        /// returning it. If every entry is in use, it returns null.
        /// </summary>
        private WeaponProjectile PopArrow()
        {
            WeaponProjectile newArrow = null;
            for (int i = 0; i < arrows.Length; i++)
            {
                if (!arrows[i].inUse)
                {
                    newArrow = arrows[i];
                    arrows[i].inUse = true;
                    break;
                }
            }

            return newArrow;
        }

        #endregion

        #region Events

        private void OnLevelLoading()
        {
            for (int i = 0; i < Instance.arrows.Length; i++)
            {
                if (Instance.arrows[i].inUse)
                    Instance.arrows[i].ResetProjectile();
            }
        }

        #endregion
}
