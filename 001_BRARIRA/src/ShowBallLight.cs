/*
 * Each frame compares distance to Player.self. The first time it falls under 10 units, DoScale is
 * enabled (already done on enable when isAlwaysShow) and isShow is set. After that, if CanDestroy
 * is set, the object is destroyed once the distance exceeds 10.
 */
using UnityEngine;

public class ShowBallLight : MonoBehaviour
{
	private bool isShow;
	public bool isAlwaysShow;
	public bool CanDestroy;
	public DoScale doScale;

	void OnEnable()
	{
		if (isAlwaysShow) {
			doScale.enabled = true;
		}
	}

	void Update()
	{
		showLight();
	}
    void showLight()
    {
		if (!Player.self) {
			return;
		}
		if (isShow && Vector3.Distance(transform.position, Player.self.transform.position) > 10f && CanDestroy) {
            Destroy(gameObject);
        }

		if (Vector3.Distance(transform.position, Player.self.transform.position) < 10f && !isShow) {
			if (!isAlwaysShow) {
				doScale.enabled = true;
			}
			isShow = true;
		}
    }

}
