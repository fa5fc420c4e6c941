/*
 * Draws a targeting arrow as a cubic Bezier curve from a start to an end point, with a pointer at
 * the end, rings at both ends and a group of walker objects along the curve. The walker group is
 * hidden by scale zero rather than deactivated: it grows to full size on the first
 * SetArrowPosition after the arrow was hidden and shrinks when SetVisibleArrow(false) runs.
 */
using UnityEngine;
using System.Collections;

public class DrawArrowLine : MonoBehaviour {
    public GameObject _bezierSpline;
    public BezierSpline _bezierSplineCompo;

    public GameObject _walkerGroup;
    public Transform _WalkTransForm;
    public GameObject _pointer;
    public GameObject _startRing;
    public GameObject _targetRing;

    float _curveSlope = 0.3f;
    float _arrowYPosition = 1;

    bool _isDragStart = true;

    public void SetArrowPosition(Vector3 startPosition, Vector3 endPosition)
    {     
        _bezierSplineCompo.points[0] = startPosition;
        _bezierSplineCompo.points[3] = endPosition;

        // Longer arrows arch higher, up to 1: a distance of 1.5 gives a height of 0.6, while a
        // distance of 5 is clamped to 1.
        _arrowYPosition = Mathf.Clamp(Vector3.Distance(startPosition, endPosition) * 0.4f, 0, 1);

        // The inner control points lie 30% of the way from each end in x and z, both at the arch
        // height.
        _bezierSplineCompo.points[1] = new Vector3(Mathf.Lerp(startPosition.x, endPosition.x, _curveSlope), _arrowYPosition, Mathf.Lerp(startPosition.z, endPosition.z, _curveSlope)); 
        _bezierSplineCompo.points[2] = new Vector3(Mathf.Lerp(endPosition.x, startPosition.x, _curveSlope), _arrowYPosition, Mathf.Lerp(endPosition.z, startPosition.z, _curveSlope));
        
        _pointer.transform.position = endPosition;
        _pointer.transform.LookAt(_bezierSplineCompo.points[2] - Vector3.up * 0.2f);

        _startRing.transform.position = startPosition + Vector3.left * 0.1f;
        _targetRing.transform.position = endPosition + Vector3.right * 0.1f;

		if(_isDragStart)
		{
			_WalkTransForm.localScale = Vector3.one;
			_isDragStart = false;
		}
    }
	
	public void SetVisibleArrow(bool visible)
	{
		// Arrow visibility is left unchanged until the turn count is above zero.
		if(TurnManager.GetInstance._turnCount <= 0)
			return;
		
		if (visible)
		{
			_pointer.SetActive(true);
			_startRing.SetActive(true);
		}
		else
		{
			_pointer.SetActive(false);
			_startRing.SetActive(false);
			_targetRing.SetActive(false);

			_isDragStart = true;
			_WalkTransForm.localScale = Vector3.zero;
		}
	}

    public void SetVisibleStartRing(bool visible)
    {
        if (visible)
        {
            _startRing.transform.localScale = new Vector3(1.2f, 1.2f, 0.1f);
        }
        else
        {
            _startRing.transform.localScale = Vector3.zero;
        }
    }

    public void SetVisibleTargetRing(bool visible)
    {
        _targetRing.SetActive(visible);
    }


    void Awake()
	{
		_bezierSplineCompo = _bezierSpline.GetComponent<BezierSpline>();
		_WalkTransForm = _walkerGroup.GetComponent<Transform>();

		StartCoroutine(initMoveWalker());
    }
	
	IEnumerator initMoveWalker()
	{
		// Walkers switch on 0.3 seconds apart after a 5-second wait; the group then ends hidden at
		// the origin.
		yield return new WaitForSeconds(5f);
		_walkerGroup.SetActive(true);
		
		foreach(Transform walker in _walkerGroup.transform) 
		{
			walker.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
		}
				
		_WalkTransForm.position = Vector3.zero;
		_WalkTransForm.localScale = Vector3.zero;
	}
}
