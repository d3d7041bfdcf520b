/*
 * Tilts the object by the device gyroscope attitude. Each frame the quaternion components are
 * scaled and clamped to per-axis limits. The result is then made relative to the first reading,
 * and ResetOffset re-captures that reading on the next frame.
 */
using UnityEngine;

public class csObjectGyro : MonoBehaviour {

	[SerializeField]
	private Vector3 _gyroPos;
	private bool _isInitOffset;
	private Vector3 _offsetGyro;
	[SerializeField]
	private float _amount = 1.0f;
	[SerializeField]
	private float _maxRotationX = 2.0f;
	[SerializeField]
	private float _maxRotationY = 5.0f;
	[SerializeField]
	private float _maxRotationZ = 1.0f;

	// Use this for initialization
	void Start () {
		Input.gyro.enabled = true; 
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion gyro = Input.gyro.attitude;

		if (csOrientChekcer.IsPortrait) {
			this._gyroPos.x = gyro.x * _amount * _maxRotationX;
			this._gyroPos.y = gyro.y * _amount * _maxRotationY;
			this._gyroPos.z = gyro.z * _amount * _maxRotationZ;
		} else {
			// Outside portrait the x and y components are swapped before scaling.
			this._gyroPos.x = gyro.y * _amount * _maxRotationX;
			this._gyroPos.y = gyro.x * _amount * _maxRotationY;
			this._gyroPos.z = gyro.z * _amount * _maxRotationZ;
		}

		// MAX
		if (_maxRotationX < _gyroPos.x) {
			_gyroPos.x = _maxRotationX;
		}
		if (_gyroPos.x < -_maxRotationX) {
			_gyroPos.x = -_maxRotationX;
		}
		
		if (_maxRotationY < _gyroPos.y) {
			_gyroPos.y = _maxRotationY;
		}
		if (_gyroPos.y < -_maxRotationY) {
			_gyroPos.y = -_maxRotationY;
		}
		if (_maxRotationZ < _gyroPos.z) {
			_gyroPos.z = _maxRotationZ;
		}
		if (_gyroPos.z < -_maxRotationZ) {
			_gyroPos.z = -_maxRotationZ;
		}
		
		// The first clamped reading after start or after ResetOffset becomes the zero point, so
		// that pose maps to no rotation.
		if (!_isInitOffset) {
			_offsetGyro.x = _gyroPos.x;
			_offsetGyro.y = _gyroPos.y;
			_offsetGyro.z = _gyroPos.z;
			_isInitOffset =true;
		}

		// Example: with _amount 1, _maxRotationY 5 and gyro.y 0.5, y is 2.5 degrees before the
		// offset is subtracted.
		this.gameObject.transform.localRotation = Quaternion.Euler(_gyroPos.x-_offsetGyro.x,_gyroPos.y-_offsetGyro.y,0.0f);
	}

	public void ResetOffset(){
		_isInitOffset = false;
	}
}
