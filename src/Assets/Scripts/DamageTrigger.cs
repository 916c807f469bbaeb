/*
 * Deals damage to the player on a timer while a collider tagged Player is inside this trigger.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour 
{
    #region Fields

    [SerializeField] private int _damage = 2;
    [SerializeField] private float _interval = 2.0f;
    [SerializeField] private bool _continuous = true;

    private float _timer;
    private bool _playerInside;

    #endregion

    #region Implementation

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            _playerInside = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            _playerInside = false;
        }
    }

    /// <summary>
    /// _timer starts at zero, so the first hit lands on the first Update after entry, then repeats
    /// every _interval seconds. The timer keeps its remaining time across exits. When _continuous
    /// is false, the object turns itself off after one hit.
    /// </summary>
    void Update()
    {
        if (_playerInside)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0.0f)
            {
                PlayerManager.Player.ForceDamage(_damage);
                _timer = _interval;

                if (!_continuous)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion
}
