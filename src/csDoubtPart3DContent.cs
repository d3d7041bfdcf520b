/*
 * Controls a 3D scene with a camera, a spotlight, a ground object and two doors, a left "true"
 * door and a right "doubt" door. It plays named clips on the Animation component attached to the
 * same object, and raises C# events through the public evAnim methods. Awake saves the camera pose
 * and gives both doors the shared sound component. ResetDoubtPart restores the camera and the door
 * rotations. The Select methods mark a door good or bad and play its clip. The Open methods play
 * the door sound and open that door.
 */
using UnityEngine;

public class csDoubtPart3DContent : MonoBehaviour 
{
	public delegate void DoubtPart3DContent();
	public event DoubtPart3DContent evDoubtPart3DContentOpeningEnd;
	public event DoubtPart3DContent evDoubtPart3DContentLeftTrueEnd;
	public event DoubtPart3DContent evDoubtPart3DContentRightDoubtEnd;

	[SerializeField] Camera _camera;
	[SerializeField] csDoubtPartSound _doubtPartSound;
	
	[SerializeField] csDoubtPartDoor _leftTrueDoor;
	[SerializeField] csDoubtPartDoor _rightDoubtDoor;

	[SerializeField] GameObject _objGround;

	[SerializeField] Light _light;

	public float _lightDefaultIntensity = 3f;
	public float _lightLastIntensity = 7f;

	Vector3 _initialCameraPosition = Vector3.zero;
	Quaternion _initialCameraRotate = Quaternion.identity;

	void Awake()
	{
		// The camera pose is captured before anything moves it, so ResetDoubtPart can return to
		// this pose.
		_initialCameraPosition = _camera.transform.position;
		_initialCameraRotate = _camera.transform.rotation;

		_leftTrueDoor.DoubtPartSound = _doubtPartSound;
		_rightDoubtDoor.DoubtPartSound = _doubtPartSound;
	}

	void OnDestroy()
	{
		// Clearing the events on destroy drops references to subscribers that could outlive this
		// object.
		evDoubtPart3DContentOpeningEnd = null;
		evDoubtPart3DContentLeftTrueEnd = null;
		evDoubtPart3DContentRightDoubtEnd = null;
	}

	public void evAnimOpeningEnd()
	{
		if(evDoubtPart3DContentOpeningEnd != null)
		{
			evDoubtPart3DContentOpeningEnd();
		}
	}

	public void evAnimSelectLeftTrueEnd()
	{
		if(evDoubtPart3DContentLeftTrueEnd != null)
		{
			evDoubtPart3DContentLeftTrueEnd();
		}
	}

	public void evAnimSelectRightDoubtEnd()
	{
		if(evDoubtPart3DContentRightDoubtEnd != null)
		{
			evDoubtPart3DContentRightDoubtEnd();
		}
	}

	public void ResetDoubtPart()
	{
		_camera.transform.position = _initialCameraPosition;
		_camera.transform.rotation = _initialCameraRotate;

		_leftTrueDoor.ResetDoorRotate();
		_rightDoubtDoor.ResetDoorRotate();
	}

	public void PlayOpening(int totalNumber, int currentNumber)
	{
		// The light moves linearly from the default to the last intensity as currentNumber
		// approaches totalNumber, for example 3 + (7 - 3) * (2 / 4) = 5.
		float spotLightIntensity = _lightDefaultIntensity + ((_lightLastIntensity - _lightDefaultIntensity) * ((float)currentNumber / (float)totalNumber));
		_light.intensity = spotLightIntensity;

		Animation animation = gameObject.GetComponent<Animation>();
		animation.Play("Anim_DoubtPartOpening");
	}

	public void SelectLeftTrue(bool isGood)
	{
		Animation animation = gameObject.GetComponent<Animation>();
		animation.Play("Anim_DoubtPartLeftTrue");

		// The flag is set only after the clip has started, so it applies to that door's later
		// behaviour.
		_leftTrueDoor.IsGood = isGood;
	}

	public virtual void OpenLeftTrueDoor()
	{
		_doubtPartSound.Play(csDoubtPartSound.SoundTypeKind.DoorOpen, 0f);

		// The hint blink is stopped before opening, so it does not keep running on an open door.
		_leftTrueDoor.StopHintBlink();
		_leftTrueDoor.Open();
	}

	public void SelectRightDoubt(bool isGood)
	{
		Animation animation = gameObject.GetComponent<Animation>();
		animation.Play("Anim_DoubtPartRightDoubt");

		_rightDoubtDoor.IsGood = isGood;
	}

	public void OpenRightDoubtDoor()
	{
		_doubtPartSound.Play(csDoubtPartSound.SoundTypeKind.DoorOpen, 0f);

		_rightDoubtDoor.StopHintBlink();
		_rightDoubtDoor.Open();
	}

	public void PlayDoubtPartAction()
	{
		// Hides both doors and the ground while the touch-driven action scene is on show.
		_leftTrueDoor.gameObject.SetActive(false);
		_rightDoubtDoor.gameObject.SetActive(false);
		_objGround.SetActive(false);
	}
}
