using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// One material that a part needs: its icon and "owned/needed".
public class EquipMaterItem : MonoBehaviour
{
    public void InitUIByPartDAta(KeyValuePair<int, int> mater)
    {
        transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/" + mater.Key);
        transform.Find("numText").GetComponent<Text>().text = string.Format("{0}/{1}", PlayerDataManager.GetInstance().GetMaterCount(mater.Key), mater.Value);
    }
}
