/*
 * Plays one scripted session through the host helpers. Single player gets held input, a forced
 * speed, a wall hit and three laps before going back. Coop then has both cars drive three laps
 * each, and cancel ends the run.
 */
using UnityEngine;

// One run, as a player would have it: single player, then coop, then cancel.
Application.quitting += () => Console.WriteLine("Application quit");
Scenes.Start().OnSingePlayerButtonClick();
GameObject car = Scenes.Find("Car");
Input.SetAxis("Vertical", 1);
Input.SetAxis("Horizontal", 0.5f);
// Ten frames of 0.5 s each pass five seconds of game time.
Scenes.Frames(10);
Rigidbody body = car.GetComponent<Rigidbody>();
body.velocity = new Vector3(0, 0, 12);
Scenes.Frames(1);
Console.WriteLine("Car going 12 on z is held to " + body.velocity);
car.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Wall") { tag = "Wall" } });
for (int lap = 0; lap < 3; lap++)
{
    Scenes.DriveLap(car);
}
Scenes.Find("Car Camera").GetComponent<SinglePlayerMainCamera>().OnBackButtonClick();

Scenes.Menu().OnCoopModeButtonClick();
Input.SetAxis("Fire1", 0.8f);
Input.SetAxis("Fire2", -1);
Scenes.Frames(10);
for (int lap = 0; lap < 3; lap++)
{
    Scenes.DriveLap(Scenes.Find("OrangeCar"));
    Scenes.DriveLap(Scenes.Find("Car"));
}
Scenes.Find("Car Camera").GetComponent<SinglePlayerMainCamera>().OnBackButtonClick();
Scenes.Menu().OnCancelButtonClick();
