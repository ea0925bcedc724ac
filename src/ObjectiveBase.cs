/*
 * Base for level objectives: a subclass calls ObjectiveComplete to pass itself to the subscribed
 * CompleteCallBack, and nothing happens when none is subscribed.
 */
using UnityEngine;

public abstract class ObjectiveBase : MonoBehaviour
{
    public delegate void ObjectiveCompleteCallBack(ObjectiveBase objective);
    public ObjectiveCompleteCallBack CompleteCallBack;

    protected ObjectiveBase()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void ObjectiveComplete()
    {
        if (CompleteCallBack != null)
        {
            CompleteCallBack(this);
        }
    }
}
