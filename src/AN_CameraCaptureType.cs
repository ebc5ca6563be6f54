/*
 * Names two camera capture kinds, thumbnail and full-size photo, as numbered values.
 */
using UnityEngine;

public enum AN_CameraCaptureType  {
	Thumbnail = 0,
	FullSizePhoto = 1
}
