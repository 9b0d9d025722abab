/*
 * Picks Chinese or English once in Awake from the device language and publishes itself as the
 * shared instance. Localization then looks up rows in the ReadLanguage table by ID, and
 * InitLanguage pushes those strings into the linked UI Text fields. Both need ReadLanguage.init
 * already loaded, because they read its Language list directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManger : MonoBehaviour
{
    public static LanguageManger _LanguageManger;

    LanguageType type;

    public Text lookAd_tx;

    public Text offlineRevenue_tx;

    public Text getreward_tx_1;
    public Text getreward_tx_2;

    public Text tripe_tx;   //triple coins and pass

    public Text begin_tx;

    public Text continue_V_tx;

    public Text comm_tip_tx;

    public Text comm_back_tx;

    public Text comm_sure_tx;

    public Text shop_power_tx_1;
    public Text shop_power_tx_2;
    public Text shop_power_tx_3;

    public Text shop_stage_tx_1;
    public Text shop_stage_tx_2;
    public Text shop_stage_tx_3;


    public Text buysuccess_tip_tx;

    public void Awake()
    {
        _LanguageManger = this;

        // All three Chinese variants (simplified, traditional and generic) share the CH column;
        // any other system language falls back to the US column.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||   
            Application.systemLanguage == SystemLanguage.ChineseTraditional  || 
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            type = LanguageType.Chinese;
        }
        else
        {
            type = LanguageType.English;
        }
    }

    //匹配对应的语言
    public string Localization(int id)
    {
        // Linear scan in table order, so when IDs are duplicated the first matching row wins; an
        // unknown ID logs an error and returns null to the caller.
        if (type == LanguageType.Chinese)
        {
            for (int i = 0; i < ReadLanguage.init.Language.Count; i++)
            {
                if (int.Equals(id, ReadLanguage.init.Language[i].ID))
                {
                    return ReadLanguage.init.Language[i].CH;
                }
            }
        }
        else
        {
            for (int i = 0; i < ReadLanguage.init.Language.Count; i++)
            {
                if (int.Equals(id, ReadLanguage.init.Language[i].ID))
                {
                    return ReadLanguage.init.Language[i].US;
                }
            }
        }

        Debug.LogError($"此ID {id}没有匹配数据");
        return null;
    }



    public void InitLanguage()
    {

        //Look Ad While Playing to Double Money 
        lookAd_tx.text = Localization(1);

        //Offline Revenue 3x
        offlineRevenue_tx.text = Localization(2);

        //get reward tx
        getreward_tx_1.text = Localization(3);
        getreward_tx_2.text = Localization(3);

        tripe_tx.text = Localization(4);


        //Continue
        continue_V_tx.text = Localization(6);

        //evaluate win
        comm_tip_tx.text = Localization(12);
        comm_back_tx.text = Localization(13);
        comm_sure_tx.text = Localization(14);

        //Load Ammo
        shop_power_tx_1.text = Localization(11) + ":";
        shop_power_tx_2.text = Localization(11) + ":";
        shop_power_tx_3.text = Localization(11) + ":";

        //stage Recharge
        shop_stage_tx_1.text = Localization(16);
        shop_stage_tx_2.text = Localization(16);
        shop_stage_tx_3.text = Localization(16);

    }

}
