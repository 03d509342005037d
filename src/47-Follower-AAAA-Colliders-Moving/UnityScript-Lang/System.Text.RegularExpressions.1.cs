/*
 * Holds the player's collected item names in one list and checks them whenever something requires
 * an item, showing messages through the manager and playing sounds. AddItem stores names and
 * GetItem looks them up. Awake publishes the single instance as Bag.instance for other scripts,
 * and Start reads Manager.instance, so the manager must have run its Awake first.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Bag : UnityEngine.MonoBehaviour
{
	public string textGotItem = "Got item: ";

	public string textUsedItem = "Used item: ";

	public string textRequiredItem = "Required item: ";

	public string textRescuedBob = "Bob rescued!";

	public UnityEngine.AudioClip clipGet;

	public UnityEngine.AudioClip clipGetBob;

	public UnityEngine.AudioClip clipUse;

	private Manager mgr;

	private UnityScript.Lang.Array items = new UnityScript.Lang.Array();

	[System.NonSerialized]
	public static Bag instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		mgr = Manager.instance;
	}

	/// <summary>
	/// With silent true, no sound plays and no message shows. The special name tested in the next
	/// branch is never stored in the list; it only notifies the manager.
	/// </summary>
	public virtual void AddItem( string itemName, bool silent )
	{
		if ( !silent && clipGet )
		{
			UnityEngine.AudioSource.PlayClipAtPoint(clipGet,transform.position);
		}

		if ( itemName == "Bob" )
		{
			if ( mgr )
			{
				mgr.NotifyBob();
			}

			if ( !silent )
			{
				if ( clipGetBob )
				{
					UnityEngine.AudioSource.PlayClipAtPoint(clipGetBob,transform.position);
				}

				if ( mgr )
				{
					mgr.ShowInfo(textRescuedBob,2);
				}
			}
		}
		else
		{
			items.Push(itemName);

			if ( !silent && mgr )
			{
				mgr.ShowInfo(textGotItem + itemName,2);
			}
		}
	}

	public virtual bool GetItem( string itemName )
	{
		if ( itemName == string.Empty ) //empty as in no item required, always fine
			return true;

		object item;
		// The list holds plain objects, so each entry is coerced to string before the comparison.
		// A matching item is reported as used but stays in the list, so one item satisfies any
		// number of checks.
		IEnumerator itemEnum = UnityRuntimeServices.GetEnumerator( items );

		while ( itemEnum.MoveNext() )
		{
			item = itemEnum.Current;
			if ( !( item is string ) )
				item = RuntimeServices.Coerce( item, typeof( string ) );

			if ( (string)item == itemName )
			{
				if ( mgr )
					mgr.ShowInfo(textUsedItem + itemName,1);

				if ( clipUse )
					UnityEngine.AudioSource.PlayClipAtPoint(clipUse,transform.position);

				return true;
			}
		}

		if ( mgr )
			mgr.ShowInfo(textRequiredItem + itemName,2);

		return false;
	}
}
