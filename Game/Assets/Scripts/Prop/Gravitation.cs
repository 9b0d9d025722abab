/*
 * Spawned prop that, until the current weapon's CdTime elapses, overrides the speed of zombies
 * within AtkRange depending on which side of it they stand. Zombies to its left get MovingSpeed
 * minus the effect and the left flag; zombies to its right get MovingSpeed plus it and the right
 * flag. It then restores every zombie to its table speed and removes itself.
 */
using UnityEngine;

public class Gravitation : MonoBehaviour
{
    private float time;
    private float atkRange;
    private float motionSpeed;
    // Start is called before the first frame update
    void Start()
    {
        atkRange = ReadProp.init.Prop[UIManager.init.currentWeapon].AtkRange;
        motionSpeed = ReadProp.init.Prop[UIManager.init.currentWeapon].EffectNum;
        if (Data.init.GetIsUpgrade(ReadProp.init.Prop[UIManager.init.currentWeapon].ID))
        {
            // The upgrade bonus is EffectParameter times (level − 1). With EffectNum 2,
            // EffectParameter 0.5 and level 3, the effect becomes 3.
            motionSpeed += float.Parse((ReadProp.init.Prop[UIManager.init.currentWeapon].EffectParameter * (Data.init.GetUpgradeInfo(ReadProp.init.Prop[UIManager.init.currentWeapon].ID)[0] - 1)).ToString());
        }
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        for (int t = 0; t < AiGenerate.aiGenerate.zombie.Length; t++)
        {
            if (AiGenerate.aiGenerate.zombie[t] != null)
            {
                // The left and right flags make a zombie take the new speed once per side instead
                // of every frame, and crossing to the other side flips them.
                if (Vector2.Distance(AiGenerate.aiGenerate.zombie[t].transform.position, transform.position) <= atkRange && AiGenerate.aiGenerate.zombie[t].transform.position.x < transform.position.x && !AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().left)
                {
                    // Speed is computed from the monster table, indexed by the zombie id minus
                    // 2001, so each override is relative to the base speed and never stacks.
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().speed = ReadMonster.init.Monster[AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().id - 2001].MovingSpeed- motionSpeed;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().left = true;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().right = false;
                }
                else if (Vector2.Distance(AiGenerate.aiGenerate.zombie[t].transform.position, transform.position) <= atkRange && AiGenerate.aiGenerate.zombie[t].transform.position.x > transform.position.x && !AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().right)
                {
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().speed = ReadMonster.init.Monster[AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().id - 2001].MovingSpeed+ motionSpeed;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().right = true;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().left = false;
                }
            }

        }
        // Destroy takes effect at the end of the frame, so the loop below still runs. It returns
        // every live zombie to its base speed and clears both flags.
        if (time > ReadProp.init.Prop[UIManager.init.currentWeapon].CdTime)
        {
            Destroy(gameObject);
            for (int t = 0; t < AiGenerate.aiGenerate.zombie.Length; t++)
            {
                if (AiGenerate.aiGenerate.zombie[t] != null)
                {
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().speed = ReadMonster.init.Monster[AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().id - 2001].MovingSpeed;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().left = false;
                    AiGenerate.aiGenerate.zombie[t].GetComponent<Zombie>().right = false;
                }
            }
        }
       

    }
}
