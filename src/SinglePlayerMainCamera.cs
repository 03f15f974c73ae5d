/*
 * Each frame, keeps the camera behind and above the target car and pointed at it, and offers a
 * button back to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SinglePlayerMainCamera : MonoBehaviour
{
    public GameObject car;

    private void Start()
    {
        
    }

    private void Update()
    {
        Quaternion cameraTurn = new Quaternion();
        cameraTurn.eulerAngles = new Vector3(0.0f,car.transform.eulerAngles.y, 0.0f);
        // Turns a 6-unit forward vector by the car's yaw alone. With a yaw of 90 the offset is (6,
        // 0, 0), so the camera ends up 6 units behind the car along x.
        Vector3 offset = cameraTurn * new Vector3(0.0f, 0.0f, 6.0f);
        transform.position = car.transform.position - offset;
        // Lifts the camera 4 units before LookAt, so it looks down at the car.
        transform.position = new Vector3(transform.position.x, transform.position.y + 4, transform.position.z);
        transform.LookAt(car.transform);
    }

    public void OnBackButtonClick()
    {
        SceneManager.LoadScene("MenuScene");
    }
}
