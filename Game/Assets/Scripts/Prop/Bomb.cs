using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each enable, for example when taken from a pool, this damages every living zombie in
/// AiGenerate's array that has a collider within atkRange, each zombie once. A head collider in
/// range beats a body collider. Damage is weapon strength × the part's multiplier × comboScore,
/// with ±2% jitter. Afterwards it raises or clears the player's combo and records hits.
/// </summary>
public class Bomb : MonoBehaviour
{
	public double damage;
	private float atkRange;

	public string color;//ä¼¤å®³ææåé¢è¿æ¯æ¾AIå§ææ¾æå¥ä¸çº¿ç¨ ææ¾çºç¨æ¯ä¸ä¸ªçå¿¹â â é³±è±å¤§é­
	public int fontSize;

	public int combo;
	public int id;

	public float armsDamage;

	/// <summary>
	/// InstanceIDs already damaged during this activation; OnDisable empties it for the next use.
	/// </summary>
	List<int> damges;
	Vector3 damPos;

	bool hit;
	bool weak_hit;

	void Start()
	{

	}

	void OnEnable()
	{
		if (damges == null)
		{
			damges = new List<int>();
			
			damPos = Vector3.zero;
		}
		hit = false;
		combo = 0;
		weak_hit = false;

		// Same upgrade formula as AiHurt: EffectNum as int plus EffectParameter × (first upgrade
		// value − 1).
		atkRange = ReadProp.init.Prop[UIManager.init.currentWeapon].AtkRange;
		armsDamage = (int)ReadProp.init.Prop[UIManager.init.currentWeapon].EffectNum;

		if (Data.init.GetIsUpgrade(ReadProp.init.Prop[UIManager.init.currentWeapon].ID))
		{
			armsDamage += float.Parse((ReadProp.init.Prop[UIManager.init.currentWeapon].EffectParameter * (Data.init.GetUpgradeInfo(ReadProp.init.Prop[UIManager.init.currentWeapon].ID)[0] - 1)).ToString());
		}

		for (int i = 0; i < AiGenerate.aiGenerate.zombie.Length; i++)
		{
			if (AiGenerate.aiGenerate.zombie[i] != null)
			{
				Zombie aiZombie = AiGenerate.aiGenerate.zombie[i].GetComponent<Zombie>();
				if (aiZombie.currenthp > 0 && !damges.Contains(aiZombie.InstanceID))
				{
					List<PolygonCollider2D> zombieColliders = ColliderManager.Instance.GetColliders(aiZombie);

					bool getCollider = false;

					for (int j = 0; j < zombieColliders.Count; j++)
					{
						// Distance is measured from the bomb to each collider's transform
						// position.
						if (Vector2.Distance(zombieColliders[j].transform.position, transform.position) > atkRange)
						{
							continue;
						}

						// The first body collider in range is kept only as a fallback; a later
						// head collider replaces it and ends the search.
						if (getCollider == false && zombieColliders[j].CompareTag("Body"))
						{
							hit = true;

							damage = armsDamage * ReadMonster.init.Monster[aiZombie.id - 2001].Body * Player.init.comboScore;
							color = "#C45300";
							fontSize = 5;

							damPos = zombieColliders[j].transform.position;

							getCollider = true;
						}
						if (zombieColliders[j].CompareTag("Head"))
						{
							weak_hit = true;

							damage = armsDamage * ReadMonster.init.Monster[aiZombie.id - 2001].Head * Player.init.comboScore;
							color = "#FF0000";
							fontSize = 6;

							damPos = zombieColliders[j].transform.position;

							getCollider = true;

							break;
						}
					}

					if (getCollider && !damges.Contains(aiZombie.InstanceID))
					{
						// combo counts zombies hit, not colliders.
						combo++;

						// Here the jitter changes the damage actually applied as well as the
						// number shown.
						damage *= Random.Range(0.98f, 1.02f);
						aiZombie.currenthp -= (float)damage;
						damges.Add(aiZombie.InstanceID);
						UIManager.init.SpawnDamgeText(damPos, damage, color, fontSize);
						aiZombie.StartCoroutine("Progress");

						if (aiZombie.currenthp <= 0)
						{
							AiHurt[] aihurt = aiZombie.GetComponentsInChildren<AiHurt>();
							if (aihurt.Length != 0)
							{
								for (int j = 0; j < aihurt.Length; j++)
								{
									Destroy(aihurt[j].gameObject, 0.8f);
								}
							}
						}
					}
				}
			}
		}

		// A blast that hits no zombie clears the combo.
		if (combo == 0)
		{
			Player.init.Clear();
		}
		else
		{
			Player.init.SetCombo();
		}
		if (hit)
		{
			CurrentLevel.init.HitTick();
		}
		if (weak_hit)
		{
			CurrentLevel.init.WeakHitTick();
		}
	}

	void OnDisable()
	{
		damges.Clear();
	}
}
