/*
 * Places coin and hurdle packs along the track each time this object is enabled, drawing them from
 * pools held by the environment handler. OnEnable builds left and right lane positions from the
 * spawn points, switches fixed coins on and schedules placement. Placement picks a lane for each
 * group of four spawn points, moves one coin pack and one hurdle pack there, and moves both from
 * the handler's pools into this object's used lists. CR and HR later put the used packs back into
 * the pools and clear the lists, so a pack is out of its pool only between placement and return.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;

public class CoinsSystem : MonoBehaviour
{
	/// <summary>
	/// Parent objects that are switched on for environments 0/2 and 1/3 respectively.
	/// </summary>
	public GameObject coins_hurdlePack1;
	public GameObject coins_hurdlePack2;

	/// <summary>
	/// Hurdle packs taken out of the handler's pools during placement; they stay here until HR
	/// returns them.
	/// </summary>
	public List<Transform> usedHurdlesPack_Side = new List<Transform>();
	public List<Transform> usedHurdlesPack_Middle = new List<Transform>();
	
	/// <summary>
	/// Coin packs taken out of the handler's pools during placement; they stay here until CR
	/// returns them.
	/// </summary>
	public List<Transform> usedCoinsPack_Side = new List<Transform>();
	public List<Transform> usedCoinsPack_Middle = new List<Transform>();
	bool lets_Start = true;
	bool bigCoinsBool = false;

	public Vector3 rowMargin;
	public Vector3 hurdleForwardMargin;

	/// <summary>
	/// Holds the spawn points, lane arrays, fixed coins and the pack pools that this component
	/// takes from and refills.
	/// </summary>
	public EnviornmentCoinsSystem Coins_n_Hurdle_Handler;
	int placeSelection;
	int currentCoinsIndex;
	int currentHurdleIndex;

	int totalPlacement;
	int powerUpSelection;
	int powerUpPlaceSelection;
	int fixedCoinsIndex;
	int u_C_M_Index,u_C_S_Index;
	GameObject currentCoinPack;
	Vector3 marginVectorPU;

	public Text testText;
	/// <summary>
	/// Placement reads the lane arrays, so they are filled here first and placement is deferred by
	/// 0.1 s.
	/// </summary>
	void OnEnable()
    {
		u_C_M_Index = 0;
		u_C_S_Index = 0;
		totalPlacement = Coins_n_Hurdle_Handler.respawnPos.Length;
		marginVectorPU = new Vector3(0f, 0f, -60f);
		for (int i = 0; i < totalPlacement; i++)
		{
			// With rowMargin (3,0,0) and a spawn point at (0,0,100), left_Row gets (-3,0,100) and
			// right_Row gets (3,0,100). Both handler arrays must be at least as long as
			// respawnPos.
			Coins_n_Hurdle_Handler.left_Row[i] = Coins_n_Hurdle_Handler.respawnPos[i].transform.position - rowMargin;
			Coins_n_Hurdle_Handler.right_Row[i] = Coins_n_Hurdle_Handler.respawnPos[i].transform.position + rowMargin;
		}

		Invoke("Coins_n_Hurdles",.1f);


		fixedCoinsIndex = Coins_n_Hurdle_Handler.fixedCoins.Length;
		for (int j = 0; j < fixedCoinsIndex; j++)
		{
			// Iterating a Transform yields its direct children, so every coin under each fixed
			// parent is switched on.
			foreach (Transform tform in Coins_n_Hurdle_Handler.fixedCoins[j])
			{
				tform.gameObject.SetActive(true);
			}
		}
		
		Invoke("CS",.5f);
	}
	/// <summary>
	/// Logs the environment number 0.5 s after enable and has no effect on placement.
	/// </summary>
	void CS()
	{
		Debug.Log(EnviornmentMovement.currentEnvNum + "coin system enabled");
	}
		
    // Update is called once per frame
    void Update()
    {
        
    }
	/// <summary>
	/// Environments 0 and 2 use pack set 1, and 1 and 3 use pack set 2. Any other number places
	/// nothing but still runs the activation loops at the end.
	/// </summary>
	void Coins_n_Hurdles()
	{
		switch(EnviornmentMovement.currentEnvNum)
		{
			case 0:
			case 2:
					coins_hurdlePack1.SetActive(true);
						// Each step covers four spawn points but uses only b (coins) and b+1
						// (hurdle). With 8 spawn points, b is 0 and then 4, so points 0, 1, 4 and
						// 5 get packs.
						for (int b = 0; b < totalPlacement; b += 4)
						{
							// 0 picks the middle lane and the _M pools; 1 and 2 pick the left or
							// right lane and share the _S pools.
							placeSelection = Random.Range(0, 3);
							switch (placeSelection)
							{
								case 0:
											// The upper bound is exclusive, so the pick spans
											// 0..Count-1, and with one pack left it is always 0.
											// Removing the pack afterwards stops it being picked
											// again before it is returned.
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_1_M.Count);
											Coins_n_Hurdle_Handler.coinsPack_1_M[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.respawnPos[b].transform.position;
											usedCoinsPack_Middle.Add(Coins_n_Hurdle_Handler.coinsPack_1_M[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_1_M.Remove(Coins_n_Hurdle_Handler.coinsPack_1_M[currentCoinsIndex]);

											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_1_M.Count);
											Coins_n_Hurdle_Handler.hurdlePack_1_M[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.respawnPos[b+1].transform.position;
											usedHurdlesPack_Middle.Add(Coins_n_Hurdle_Handler.hurdlePack_1_M[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_1_M.Remove(Coins_n_Hurdle_Handler.hurdlePack_1_M[currentHurdleIndex]);

									break;
								case 1:
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_1_S.Count);
											Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.left_Row[b];
											usedCoinsPack_Side.Add(Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_1_S.Remove(Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex]);
											
											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_1_S.Count);
											Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.left_Row[b + 1];
											usedHurdlesPack_Side.Add(Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_1_S.Remove(Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex]);
											
									break;
								case 2:
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_1_S.Count);
											Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.right_Row[b];
											usedCoinsPack_Side.Add(Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_1_S.Remove(Coins_n_Hurdle_Handler.coinsPack_1_S[currentCoinsIndex]);
										
											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_1_S.Count);
											Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.right_Row[b + 1];
											usedHurdlesPack_Side.Add(Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_1_S.Remove(Coins_n_Hurdle_Handler.hurdlePack_1_S[currentHurdleIndex]);

									break;
							}
							// These are scheduled once per loop step. The first CR or HR to run
							// returns every used pack and clears its lists, so later calls find
							// the lists empty.
							Invoke("CR",.5f);
							Invoke("HR",.75f);
						}

				break;
			case 1:
			case 3:
					coins_hurdlePack2.SetActive(true);
						// Same placement as the loop above, drawn from pack set 2.
						for (int b = 0; b < totalPlacement; b += 4)
						{
							placeSelection = Random.Range(0, 3);
							switch (placeSelection)
							{
								case 0:
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_2_M.Count);
											Coins_n_Hurdle_Handler.coinsPack_2_M[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.respawnPos[b].transform.position;
											usedCoinsPack_Middle.Add(Coins_n_Hurdle_Handler.coinsPack_2_M[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_2_M.Remove(Coins_n_Hurdle_Handler.coinsPack_2_M[currentCoinsIndex]);

											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_2_M.Count);
											Coins_n_Hurdle_Handler.hurdlePack_2_M[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.respawnPos[b+1].transform.position;
											usedHurdlesPack_Middle.Add(Coins_n_Hurdle_Handler.hurdlePack_2_M[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_2_M.Remove(Coins_n_Hurdle_Handler.hurdlePack_2_M[currentHurdleIndex]);
								
									break;
								case 1:
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_2_S.Count);
											Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.left_Row[b];
											usedCoinsPack_Side.Add(Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_2_S.Remove(Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex]);
											
											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_2_S.Count);
											Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.left_Row[b + 1];
											usedHurdlesPack_Side.Add(Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_2_S.Remove(Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex]);

									break;
								case 2:
											currentCoinsIndex = Random.Range(0,Coins_n_Hurdle_Handler.coinsPack_2_S.Count);
											Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex].transform.position = Coins_n_Hurdle_Handler.right_Row[b];
											usedCoinsPack_Side.Add(Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex]);
											Coins_n_Hurdle_Handler.coinsPack_2_S.Remove(Coins_n_Hurdle_Handler.coinsPack_2_S[currentCoinsIndex]);
										
											currentHurdleIndex = Random.Range(0,Coins_n_Hurdle_Handler.hurdlePack_2_S.Count);
											Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex].transform.position = Coins_n_Hurdle_Handler.right_Row[b + 1];
											usedHurdlesPack_Side.Add(Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex]);
											Coins_n_Hurdle_Handler.hurdlePack_2_S.Remove(Coins_n_Hurdle_Handler.hurdlePack_2_S[currentHurdleIndex]);

									break;
							}
							Invoke("CR",.5f);
							Invoke("HR",.75f);
						}

				break;
		}	
			// This runs right after placement, before CR clears the lists 0.5 s later. It switches
			// on every coin child of each pack placed this round; hurdle packs are left as they
			// are.
			u_C_M_Index = usedCoinsPack_Middle.Count;
			u_C_S_Index = usedCoinsPack_Side.Count;
		
			for (int i = 0; i < u_C_M_Index; i++)
			{
					foreach (Transform tform in usedCoinsPack_Middle[i])
					{
						tform.gameObject.SetActive(true);
					}
		
			}
			for (int j = 0; j < u_C_S_Index; j++)
			{
					foreach (Transform tform in usedCoinsPack_Side[j])
					{
						tform.gameObject.SetActive(true);
					}
		
		
			}
	}	
	/// <summary>
	/// Returns used coin packs to the pools of whatever environment number is current when it runs,
	/// then empties the used lists so no pack is added twice. The packs keep their positions; only
	/// their pool membership changes.
	/// </summary>
	void CR()
	{
		switch(EnviornmentMovement.currentEnvNum)
		{
			case 0:
			case 2:
					for (int i = 0; i < usedCoinsPack_Middle.Count; i++)
					{
						Coins_n_Hurdle_Handler.coinsPack_1_M.Add(usedCoinsPack_Middle[i]);
					}
					for (int j = 0; j < usedCoinsPack_Side.Count; j++)
					{
						Coins_n_Hurdle_Handler.coinsPack_1_S.Add(usedCoinsPack_Side[j]);
					}
				break;
			case 1:
			case 3:
					for (int i = 0; i < usedCoinsPack_Middle.Count; i++)
					{
						Coins_n_Hurdle_Handler.coinsPack_2_M.Add(usedCoinsPack_Middle[i]);
					}
					for (int j = 0; j < usedCoinsPack_Side.Count; j++)
					{
						Coins_n_Hurdle_Handler.coinsPack_2_S.Add(usedCoinsPack_Side[j]);
					}
				break;
		}
		usedCoinsPack_Middle.Clear();
		usedCoinsPack_Side.Clear();
	}
	/// <summary>
	/// Does the same as CR for hurdle packs and runs 0.25 s after it.
	/// </summary>
	void HR()
	{
		switch(EnviornmentMovement.currentEnvNum)
		{
			case 0:
			case 2:
					for (int i = 0; i < usedHurdlesPack_Middle.Count; i++)
					{
						Coins_n_Hurdle_Handler.hurdlePack_1_M.Add(usedHurdlesPack_Middle[i]);
					}
					for (int j = 0; j < usedHurdlesPack_Side.Count; j++)
					{
						Coins_n_Hurdle_Handler.hurdlePack_1_S.Add(usedHurdlesPack_Side[j]);
					}
				break;
			case 1:
			case 3:
					for (int i = 0; i < usedHurdlesPack_Middle.Count; i++)
					{
						Coins_n_Hurdle_Handler.hurdlePack_2_M.Add(usedHurdlesPack_Middle[i]);
					}
					for (int j = 0; j < usedHurdlesPack_Side.Count; j++)
					{
						Coins_n_Hurdle_Handler.hurdlePack_2_S.Add(usedHurdlesPack_Side[j]);
					}
				break;
		}
		usedHurdlesPack_Middle.Clear();
		usedHurdlesPack_Side.Clear();
	}
}
