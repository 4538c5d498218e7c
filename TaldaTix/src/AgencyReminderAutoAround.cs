/*
 * While this object is enabled, waits one second, then reveals the Mark child of each of its
 * children one per second, hides them all and starts over. Every child needs a Mark child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AgencyReminderAutoAround : MonoBehaviour
{
    Transform parent;
    int index = -1;
    private void Start()
    {
        parent = transform;
    }

    private void OnEnable()
    {
        StartCoroutine(Loading());
    }

    private void OnDisable()
    {
        // The reveal stops with the object, so the marks shown so far go too.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).Find("Mark").gameObject.SetActive(false);
        }
    }

    IEnumerator Loading()
    {
        // The first step only waits, so parent, which is set in Start after the first OnEnable, is
        // read only once it has been assigned.
        index = -1;
        while (true)
        {
            if (index == -1)
            {
                index++;
                yield return new WaitForSeconds(1.0f);
            }
            else if (index < parent.childCount)
            {
                parent.GetChild(index++).Find("Mark").gameObject.SetActive(true);
                yield return new WaitForSeconds(1.0f);

            }
            else
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    parent.GetChild(i).Find("Mark").gameObject.SetActive(false);
                }
                index = -1;
            }
        }
    }
}
