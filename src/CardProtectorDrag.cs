/*
 * Spins a deck case about its Y axis from NGUI drag and press events. After a long drag is
 * released, the case coasts with speed that falls each frame. When it is not coasting and has no
 * leftover drag, it turns slowly on its own. _movedeltaX holds the drag amount and then the
 * coasting speed, and _bStop marks that coasting is under way. ShowDeckCase adds a looping
 * up-and-down position tween the first time and re-enables it on later calls.
 */
using UnityEngine;


public class CardProtectorDrag : MonoBehaviour {

	public GameObject _dragObj;
    UITweener.Method method;

    float startPoint;

    float _movedeltaX;
    float mAngle;
    float _destAngle;
    float _rotateVal;

    Vector3 _startvec;
    Vector3 _destvec;

    public bool _bStop;


    Keyframe[] _updownFrame;
    TweenPosition tPosit;

    void Awake() {
        // set local position Y animation
        this._updownFrame = new Keyframe[3];
        // The curve goes 1, 0, 1, so each loop the tween moves from its "to" point to its "from"
        // point and back. That is a 4-unit bob between y -204 and -200.
        this._updownFrame[0] = new Keyframe(0, 1, 0f, 0f);
        this._updownFrame[1] = new Keyframe(0.5f, 0, 0f, 0f);
        this._updownFrame[2] = new Keyframe(1, 1, 0f, 0f);

    }

    public void ShowDeckCase() {

        // setting x position     
        if (_dragObj.GetComponent<TweenPosition>() == false) {
            // The case is first placed at the panel's x position. Once the tween runs, it drives x
            // to 470.
            _dragObj.transform.localPosition = new Vector3(Singleton<DeckUIAniManager>.GetInstance.rightPanel_x, -200, -120);

            _dragObj.AddComponent<TweenPosition>();
            tPosit = _dragObj.GetComponent<TweenPosition>() as TweenPosition;
            tPosit.eventReceiver = _dragObj;
            tPosit.from = new Vector3(470, -200, -120);
            tPosit.to = new Vector3(470, -204, -120);
            tPosit.style = UITweener.Style.Loop;
            tPosit.eventReceiver = gameObject;

            tPosit.animationCurve = new AnimationCurve(this._updownFrame);
            tPosit.enabled = true;
        }
        else {
            tPosit = _dragObj.GetComponent<TweenPosition>() as TweenPosition;
            tPosit.enabled = true;
        }

    }

    void OnDrag(Vector2 delta) {

        if (_dragObj == null) {
            return;
        }

        if (startPoint == -1) {
            startPoint = delta.x;
        }


        // The case turns -0.5 degrees for each unit of horizontal drag, added to its current
        // rotation. A delta of 10 turns it -5 degrees.
        _dragObj.transform.localRotation = Quaternion.Euler(0, -0.5f * (delta.x), 0) * _dragObj.transform.localRotation;
        _rotateVal = _dragObj.transform.localRotation.y;
        _movedeltaX += delta.x;
    }

    void OnPress(bool isPress) {

        if (!isPress) {
            // A release with less than 200 of travel is dropped, with no coasting. Otherwise the
            // amount wraps into the range of ±360, keeping its sign, and coasting starts. For
            // example, 500 becomes 140.
            if (Mathf.Abs(startPoint - _movedeltaX) < 200) {    // avoiding mispush
                _movedeltaX = 0f;
            }
            else {
                startPoint = -1f;
                _movedeltaX = _movedeltaX % 360;
                _bStop = true;
            }
        }
        else { // press
            _bStop = false;
            _movedeltaX = 0;
        }

    }

    void Update() {

        if (_dragObj != null && _movedeltaX != 0 && _bStop) {

            // Edit mode cancels coasting but leaves _movedeltaX nonzero. That also stops the idle
            // spin until the next press resets the value.
            if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.EDIT) {
                _bStop = false;
            }
            else {
                // Each frame turns the case by -0.5 × speed and then cuts the speed by 10%. A
                // speed of 140 turns -70 degrees, then -63, and so on, until the speed falls below
                // 0.01.
                _dragObj.transform.localRotation = Quaternion.Euler(0, -0.5f * (_movedeltaX), 0) * _dragObj.transform.localRotation;
                _movedeltaX *= 0.9f;

                //angle
                _destAngle = _destAngle * 0.9f;

                if (Mathf.Abs(_movedeltaX) < 0.01f) {
                    _bStop = false;
                    _movedeltaX = 0;
                }
            }
        }

        // The idle spin is -0.05 degrees per frame, so how fast it looks depends on the frame
        // rate.
        if (_dragObj != null && !_bStop && _movedeltaX == 0) {
            _rotateVal += 0.01f;
            _dragObj.transform.localRotation = Quaternion.Euler(0, -0.05f, 0) * _dragObj.transform.localRotation;
        }

    }

}
