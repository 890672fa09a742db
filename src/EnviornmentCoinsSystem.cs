using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the respawn points, the side rows and the pack pools that CoinsSystem places and returns.
/// Pack set 1 serves environments 0 and 2, set 2 serves 1 and 3; M packs go in the middle lane and
/// S packs in a side row.
/// </summary>
public class EnviornmentCoinsSystem : MonoBehaviour
{
    public Transform[] respawnPos;
    // Filled by CoinsSystem from respawnPos; each must be at least as long as respawnPos.
    public Vector3[] left_Row;
    public Vector3[] right_Row;
    public Transform[] fixedCoins;

    public List<Transform> coinsPack_1_M;
    public List<Transform> coinsPack_1_S;
    public List<Transform> hurdlePack_1_M;
    public List<Transform> hurdlePack_1_S;
    public List<Transform> coinsPack_2_M;
    public List<Transform> coinsPack_2_S;
    public List<Transform> hurdlePack_2_M;
    public List<Transform> hurdlePack_2_S;
}
