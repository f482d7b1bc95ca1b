/*
 * Shakes this object by placing it at random x and y every frame while an intensity counter runs
 * down by a decay step, then snaps it back to the position recorded at Start. startShake and
 * startShakeEndLvl both reset first, so a call during a shake restarts it.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {

    bool _bEnable;
    bool _bEndScene;

    Vector3 _v3Position;
    float _fShakeDecay = 0.2f;
    float _fShakeIntensity = 2.0f;

    void Start() {
        init();
    }

    void init() {
        _v3Position = transform.position;
        _fShakeDecay = 0.2f;
        _fShakeIntensity = 2.0f;
    }

    void Update() {
        if(_bEnable) {
            if(_fShakeIntensity > 0) {
                if(!_bEndScene) {
                    // x and y are set outright, not added to the stored start, so the object lands
                    // between 0 and 0.05 (1.1 for the end-level shake); only z is kept.
                    transform.position = new Vector3(Random.Range(0.0f, 0.05f),
                                                    Random.Range(0.0f, 0.05f),
                                                    _v3Position.z);
                } else {
                    transform.position = new Vector3(Random.Range(0.0f, 1.1f),
                                                    Random.Range(0.0f, 1.1f),
                                                    _v3Position.z);
                }
                // 2.0 minus 0.2 per frame, or 9.0 minus 0.9, lasts about ten frames before
                // resetShake restores the position.
                _fShakeIntensity -= _fShakeDecay;
            } else {
                resetShake();
            }
        }
    }

    public void startShake() {
        resetShake();
        _bEndScene = false;
        _bEnable = true;
    }

    public void startShakeEndLvl() {
        resetShake();
        _fShakeDecay = 0.9f;
        _fShakeIntensity = 9.0f;
        _bEndScene = true;
        _bEnable = true;
    }

    public void resetShake() {
        transform.position = _v3Position;
        _bEndScene = false;
        _bEnable = false;

        _fShakeDecay = 0.2f;
        _fShakeIntensity = 2.0f;
    }
}
