using UnityEngine;

public class ParticleDistance : MonoBehaviour {

	private ParticleSystem particlesystem;
	public float deactivateDistance = 100.0f;
	public Camera cam;
	private float distance;
	
	int frameInterval = 10; // Интервал проверки дистанции
    int frameOffset;        // Чтобы объекты не проверяли на одном кадре

   // Start is called before the first frame update	
	void Start () {
        particlesystem = gameObject.GetComponent<ParticleSystem>();
        // This overwrites any camera assigned in the Inspector.
        cam = Camera.main; // Камера не обновляется каждый кадр
        // The offset is 0..10. With an interval of 10, an offset of 10 checks on the same frames
        // as 0.
        frameOffset = Mathf.RoundToInt(Random.value * 10.0f); // Случайное смещение
	}
	
	// Update is called once per frame
	void Update () {

        // Проверяем дистанцию только раз в frameInterval кадров
        if ((Time.frameCount+frameOffset) % frameInterval !=0) return;
        distance = Vector3.Distance(transform.position, cam.transform.position);
        // Play only runs when stopped, so a system that is already playing is not restarted on
        // every check.
        if (distance > deactivateDistance) particlesystem.Stop();
        else if (particlesystem.isStopped) particlesystem.Play();

    }
}
