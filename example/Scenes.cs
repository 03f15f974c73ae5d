using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds each scene as its scene file would, runs frames, moves the cars and
// prints what a player sees and hears.
public static class Scenes
{
    // One lap: checkpoints 1, 2 and 3, then the finish line.
    public static Vector3[] lap = { new(17, 0, 28), new(8, 0, 32), new(8, 0, 3), new(25, 0, 12.5f) };

    private static Dictionary<GameObject, string> shown = new();

    // Loads the first scene, as the engine does, and hands on its menu.
    public static MenuMainCamera Start()
    {
        SceneManager.buildScene = Build;
        SceneManager.LoadScene("MenuScene");
        return Menu();
    }

    public static MenuMainCamera Menu() => Find("Main Camera").GetComponent<MenuMainCamera>();

    public static GameObject Find(string name) => PlayerLoop.objects.Find(o => o.name == name);

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame(0.5f);
            foreach (GameObject o in PlayerLoop.objects)
            {
                string now = Describe(o);
                if (shown.TryGetValue(o, out string before) && before != now)
                {
                    Console.WriteLine($"{Time.time:0.0}s {o.name}: {now}");
                }
                shown[o] = now;
            }
        }
    }

    // The physics' part: takes the car over one lap, a frame at each point, facing the way it goes.
    public static void DriveLap(GameObject car)
    {
        foreach (Vector3 point in lap)
        {
            car.transform.LookAt(new Transform { position = point });
            car.transform.position = point;
            Frames(1);
        }
    }

    private static string Describe(GameObject o) =>
        o.GetComponent<Text>() is Text text ? $"\"{text.text}\" {(text.color == Color.green ? "green" : text.color == Color.red ? "red" : "")}" :
        o.GetComponent<AudioSource>() is AudioSource sound ? $"played {sound.plays} times" :
        o.GetComponent<WheelCollider>() is WheelCollider wheel ? $"torque {wheel.motorTorque}, steer {wheel.steerAngle}" :
        $"at {o.transform.position}, turned {o.transform.eulerAngles}, {(o.activeSelf ? "shown" : "hidden")}";

    private static void Build(string sceneName)
    {
        Console.WriteLine("Scene loaded: " + sceneName);
        if (sceneName == "MenuScene")
        {
            new GameObject("Main Camera").AddComponent<MenuMainCamera>();
            return;
        }
        Driver player1 = AddCar("Car", sceneName == "SinglePlayerScene");
        if (!player1.singlePlayer)
        {
            Driver player2 = AddCar("OrangeCar", false);
            player1.otherCar = player2.car;
            player2.otherCar = player1.car;
        }
    }

    private static Driver AddCar(string name, bool singlePlayer)
    {
        GameObject body = new(name);
        body.transform.position = new Vector3(25, 0, 8);
        body.AddComponent<Rigidbody>();
        Car car = body.AddComponent<Car>();
        Driver driver = body.AddComponent<Driver>();
        car.driver = driver;
        driver.car = car;
        driver.singlePlayer = singlePlayer;
        AddParts(car);
        AddParts(driver);
        driver.backButton.gameObject.SetActive(false);
        new GameObject(name + " Camera").AddComponent<SinglePlayerMainCamera>().car = body;
        return driver;
    }

    // Each wheel, text, button and sound a script names is an object of its own in the scene.
    private static void AddParts(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.FieldType.Namespace?.StartsWith("UnityEngine") == true && f.GetValue(script) == null))
        {
            GameObject part = new(script.gameObject.name + " " + field.Name);
            field.SetValue(script, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType));
        }
    }
}
