/*
 * Base enemy on Biont with two helpers for subclasses. One spawns a random burst of pooled coins.
 * The other, a coroutine, spawns an Effect's object Num times, Cd seconds apart, then runs an
 * optional callback. Subclasses set curLevelI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : Biont{

	protected int curLevelI;//当前第几等级的敌人 0开始

	public Enemy(){
		
	}
	
	protected void SetSpawnRandomCoin(int coinNum){
		// The int overload of Random.Range excludes the upper bound, so 0 to 3 coins are added;
		// e.g. coinNum 5 gives 5 to 8 coins.
		int coinNumTemp = coinNum + Random.Range(0, 4);
		for(int i=0; i<coinNumTemp; i++){
			int randomInt = Random.Range(0, 10);
			// randomInt is 0 to 9, so only 8 and 9 give gold: about 20% gold, 80% silver.
			if(randomInt > 7){
				GameObject goldCoin = Data.self.objectPool.SetSpawn(Data.self.goldCoinObj, myTF.position + Vector3.up, myTF.rotation);
				goldCoin.GetComponent<Coin>().CoinExplode();
			}
			else{
				GameObject silverCoin = Data.self.objectPool.SetSpawn(Data.self.silverCoinObj, myTF.position + Vector3.up, myTF.rotation);
				silverCoin.GetComponent<Coin>().CoinExplode();
			}
		}
	}
	
	[System.Serializable]
	public class Effect{
		public GameObject Obj;
		public AudioClip AC;
		public int Num;
		public float Cd;
		public Transform spawnPointTF;
		public float spawnRange;
	}
	
	protected IEnumerator StartSpawnEffect(Effect effect, System.Action endAction=null){
		for(int t=0; t<effect.Num; t++){
			if(t > 0){
				yield return new WaitForSeconds(effect.Cd);
			}
			// A positive spawnRange offsets y and z by up to ±spawnRange and leaves x unchanged.
			if(effect.spawnRange > 0){
				Data.self.objectPool.SetSpawn(effect.Obj, (effect.spawnPointTF == null ? myTF.position : effect.spawnPointTF.position)+new Vector3(0, Random.Range(-effect.spawnRange, effect.spawnRange), Random.Range(-effect.spawnRange, effect.spawnRange)), Quaternion.identity);
			}
			else{
				Data.self.objectPool.SetSpawn(effect.Obj, effect.spawnPointTF == null ? myTF.position : effect.spawnPointTF.position, Quaternion.identity);
			}
			if(effect.AC != null){
				Data.self.SetPlayEffectAC(effect.AC);
			}
		}
		if(endAction != null){
			endAction();
		}
	}
}
