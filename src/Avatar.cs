/*
 * Base behaviour whose Start and Update call the empty virtual hooks Initialize and UpdateState,
 * which subclasses override.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{
	void Start()
	{
		Initialize();
	}

	void Update()
	{
		UpdateState();
	}

	public virtual void Initialize()
	{
		
	}

	public virtual void UpdateState(){
		
	}

	public virtual void Hurt(){
		
	}

	public virtual void DestoryObj(){
		
	}
}
