using UnityEngine;

//netaのAppIconからコピー
public class GoldAppIconCtr : SingletonBehaviour<GoldAppIconCtr>
{
	private Animator animator;
	private SpriteRenderer appgold;
	float t = 0;

	// Use this for initialization
	void Start()
	{
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{

	}
		
	/// <summary>
	/// Needs an Animator with a "push" trigger on this object, fetched in Start.
	/// </summary>
	public void Push(){
		animator.SetTrigger("push");
	}

}
