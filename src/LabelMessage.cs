/*
 * Stacks short-lived text labels in a grid, shrinking older ones, and removes them as their fade
 * tweens finish; a separate label shows skill messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelMessage : Singleton<LabelMessage> {
    public GameObject label_message_prefab;
    public UILabel skillMessage;
    List<GameObject> labelList;

    void Awake()
    {
        labelList = new List<GameObject>();
    }

    public void AddLabelMessage(string message)
    {
        GameObject obj = Instantiate(label_message_prefab) as GameObject;

        obj.transform.parent = transform;
        obj.transform.localScale = Vector2.one;
		obj.transform.localPosition = Vector2.zero;

        obj.transform.GetComponent<UILabel>().text = message;
        obj.transform.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(OnTweenFinished));
     
        labelList.Add(obj);

        ResizeLabel();

		GetComponent<UIGrid>().repositionNow = true;
    }

    void ResizeLabel()
    {
        // All labels but the newest are set to size 29; with one label the loop does not run.
        for (int i = 0; i < labelList.Count-1; i++)
        {
            labelList[i].GetComponent<UILabel>().fontSize = 29;
        }
    }

    public void OnTweenFinished()
    {
        // Always drops the oldest label, which matches the finished tween only if labels fade out
        // in the order they were added.
        Destroy(labelList[0]);
        labelList.RemoveAt(0);
    }

    public void ShowSkillMessage(string message)
    {
        skillMessage.text = message;
    }
}
