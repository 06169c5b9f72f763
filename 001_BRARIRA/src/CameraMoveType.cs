/// <summary>
/// Three camera movement states; NULL, value zero, is the default.
/// </summary>
public enum CameraMoveType
{
	NULL,
	NEAR,
	FAR
}
