/*
 * Each frame, checks whether this object has no child transforms and, if so, destroys its
 * GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class DeleteWhenEmpty : MonoBehaviour
{
	public DeleteWhenEmpty()
	{
	}

    public virtual void Update()
    {
        if(this.transform.childCount==0)
            Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
