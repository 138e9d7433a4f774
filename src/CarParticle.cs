/*
 * Drives a car's crash feedback and reads its game-mode settings from PlayerPrefs. Awake reads
 * those settings to switch the soft shadow projector, pick single or multiplayer and, in flag
 * mode, find the flag manager and raise the impact threshold. Start caches the drivetrain and
 * scene objects that the collision callbacks use later. Collisions emit particles at contact
 * points and toggle a double-vision effect on the reflect camera while contact lasts. In
 * multiplayer these effects run only when photonView.isMine is true, and hard impacts can show the
 * no-signal object.
 */
using UnityEngine;

public class CarParticle : Photon.MonoBehaviour {
	#region szikra
	public ParticleSystem szikrak;
	public MeshCollider meshCollider;
    /// <summary>
    /// Impulse magnitude above which a collision shows the no-signal object; Awake raises it to
    /// 55000 in flag mode.
    /// </summary>
    private int maxCollisionMagnitude = 28000;
	#endregion
	#region blowshadow
	private GameObject blowShadow;
	public GameObject soft_shadow_projector;
	#endregion
	#region multi
	private Camera mainCam;
	private bool isMulti;
	private bool isCTF;
	private CTF_AllFlag ctf_allflag;
	public GameObject noSignal;
	#endregion
	#region player
	private Transform myTransform;
	private Drivetrain drivetrain;
	#endregion

	void Awake ()
	{
		// An active object with this name must exist, because Find returns null otherwise and
		// SetActive would then throw.
		soft_shadow_projector = GameObject.Find("SoftShadowProjector");
		
		if(PlayerPrefs.GetInt("isShadowsEnabled") == 1){
			soft_shadow_projector.SetActive(true);
		}else{
			soft_shadow_projector.SetActive(false);
		}

		if(PlayerPrefs.GetInt("isMultiPlayer") == 0){
			isMulti = false;
		}else{
			isMulti = true;
			// Only the value 2 turns on flag mode; any other value keeps isCTF false and the
			// threshold at 28000.
			if(PlayerPrefs.GetInt("isKergetozo") == 2){
				isCTF = true;
				ctf_allflag = GameObject.Find ("ctf_flags").GetComponent<CTF_AllFlag>();
				maxCollisionMagnitude = 55000;
			}
		}
	}

	void Start () 
	{
		myTransform = transform;
		drivetrain = myTransform.GetComponent<Drivetrain>();

		#region blowShadow
		// The two names are tried in turn, and the first object found is used.
		if (blowShadow == null && GameObject.Find ("BlobShadowProjector") != null) {
						blowShadow = GameObject.Find ("BlobShadowProjector");
				}

				if (blowShadow == null && GameObject.Find ("BlobShadowProjector (1)") != null) {
						blowShadow = GameObject.Find ("BlobShadowProjector (1)");
				}

				// With soft shadows on, the blob projector is turned off, leaving the soft shadow
				// projector that Awake enabled.
				if (PlayerPrefs.GetInt ("isShadowsEnabled") == 1 && blowShadow != null) {
						blowShadow.GetComponent <Projector>().enabled = false;
				}
		#endregion blowShadow
		#region motionBlur
		if(PlayerPrefs.GetInt("isMotionBlur") == 1){
			GameObject.Find("Camera Main").GetComponent<AmplifyMotionEffect>().enabled = true;
		}
		#endregion

		noSignal = GameObject.Find("NoSignal");
		mainCam = GameObject.Find("CameraReflect").GetComponent<Camera>();
		// Find runs before deactivation because GameObject.Find does not return inactive objects.
		noSignal.SetActive(false);
	}

	void OnCollisionEnter( Collision collision  )
	{
		// This is set on every collision, in every mode, before the ownership checks.
		PlayerPrefs.SetInt ("isDamaged", 1);
		if (isMulti) {
						if (photonView.isMine) {
							
								mainCam.GetComponent<CC_DoubleVision>().enabled = true;
								if(isCTF){
									int flagNum;
									// A collider name that parses as an integer counts as a flag
									// number, and meshCollider's name must also parse or int.Parse
									// throws; for example, hitting "3" with a mesh named "1" calls
									// gotFlagFromOpponent(3, 1).
									bool isNumeric = int.TryParse(collision.collider.name, out flagNum);
									if(isNumeric){
										int type = int.Parse(meshCollider.name);
										ctf_allflag.gotFlagFromOpponent(flagNum, type);
									}
								}
								
						}
				} else {
						mainCam.GetComponent<CC_DoubleVision>().enabled = true;
				}
		// Each contact moves the emitter to the hit point in meshCollider's local space and emits
		// 25 particles, so 3 contacts emit 75.
		foreach(ContactPoint cp in collision.contacts)
		{
			Vector3 localHit = meshCollider.transform.InverseTransformPoint( cp.point );
			szikrak.transform.localPosition = localHit;
			szikrak.Emit(25);
		}
		Debug.Log("Collision: "+collision.impulse.magnitude);
		// For example, an impulse of 30000 passes the default 28000 but not 55000, and the volume
		// stays at 0 because nothing here restores it.
		if(PlayerPrefs.GetInt("isFirstGame") != 0){
			if(collision.impulse.magnitude > maxCollisionMagnitude){
				noSignal.SetActive(true);
				AudioListener.volume = 0;
			}
		}
	}

	void OnCollisionStay( Collision collision )
	{
		if (isMulti) {
			// Only multiplayer checks speed: the owner needs velo above 1 for sparks and the
			// effect.
			if (photonView.isMine && drivetrain.velo > 1f) {
							mainCam.GetComponent<CC_DoubleVision>().enabled = true;
							foreach(ContactPoint cp in collision.contacts)
							{
								Vector3 localHit = meshCollider.transform.InverseTransformPoint( cp.point );
								szikrak.transform.localPosition = localHit;
								szikrak.Emit(25);
							}
					}
				} else {
						foreach(ContactPoint cp in collision.contacts)
						{
							Vector3 localHit = meshCollider.transform.InverseTransformPoint( cp.point );
							szikrak.transform.localPosition = localHit;
							szikrak.Emit(25);
						}
						mainCam.GetComponent<CC_DoubleVision>().enabled = true;
				}
	}

	/// <summary>
	/// The double-vision effect is cleared when contact ends; in multiplayer this happens only for
	/// the owner.
	/// </summary>
	void OnCollisionExit()
	{
		if (isMulti) {
						if (photonView.isMine) {
					mainCam.GetComponent<CC_DoubleVision>().enabled = false;

				}
		} else {
			mainCam.GetComponent<CC_DoubleVision>().enabled = false;
		}
	}
}
