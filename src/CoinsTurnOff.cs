/*
 * An empty component; attaching it adds no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class CoinsTurnOff : MonoBehaviour
{
    
}
