/*
 * BaseEnemy subclass with an empty body, so all behaviour is inherited.
 */
using UnityEngine;

public class EnemySoldier : BaseEnemy
{

}
