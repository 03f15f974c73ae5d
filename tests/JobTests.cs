/*
 * Checks the race scripts end to end through the same host helpers the example uses. Each test
 * loads the menu again, picks a mode and runs frames of 0.5 s. It then reads texts, sound counts,
 * wheel values and positions. Input, Time and the object list are static, so axes set by one test
 * stay set for the next, and game time keeps growing across tests.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so these run one after another in one class.
public class JobTests
{
    // Loads a race from the menu and runs its countdown up to "Los!".
    private static Driver Race(bool singlePlayer)
    {
        MenuMainCamera menu = Scenes.Start();
        Action press = singlePlayer ? menu.OnSingePlayerButtonClick : menu.OnCoopModeButtonClick;
        press();
        // Nine frames is when the countdown test first sees "Los!" and the wheels first get
        // torque, so the race is ready to drive.
        Scenes.Frames(9);
        return Scenes.Find("Car").GetComponent<Driver>();
    }

    [Fact]
    public void MenuLoadsEachModeAndCancelQuits()
    {
        Scenes.Start().OnSingePlayerButtonClick();
        Assert.True(Scenes.Find("Car").GetComponent<Driver>().singlePlayer);
        Scenes.Start().OnCoopModeButtonClick();
        Assert.NotNull(Scenes.Find("OrangeCar"));
        bool quit = false;
        // The flag can only be set through Application.quitting, which the stub raises from Quit.
        Application.quitting += () => quit = true;
        Scenes.Start().OnCancelButtonClick();
        Assert.True(quit);
    }

    [Fact]
    public void CountdownRunsThreeTwoOneThenLosBeforeAnyCarDrives()
    {
        Scenes.Start().OnSingePlayerButtonClick();
        Driver driver = Scenes.Find("Car").GetComponent<Driver>();
        Input.SetAxis("Vertical", 1);
        List<string> shown = new();
        for (int frame = 1; frame <= 11; frame++)
        {
            Scenes.Frames(1);
            shown.Add(driver.countdownInfo.text);
            // Torque stays at zero through frames 1 to 8 even with Vertical held at 1, and from
            // frame 9 on the car drives.
            Assert.Equal(frame >= 9, driver.car.leftRearCollider.motorTorque > 0);
        }
        // Each countdown step holds for two frames, one second, and the text is empty again at
        // frame 11.
        Assert.Equal(new[] { "", "", "3", "3", "2", "2", "1", "1", "Los!", "Los!", "" }, shown);
        // Three plays of one sound for 3, 2 and 1, and one play of the other for "Los!".
        Assert.Equal((3, 1), (driver.countdown123Sound.plays, driver.countdownGoSound.plays));
    }

    [Fact]
    public void EachPlayerDrivesOnTheirOwnAxes()
    {
        Car player1 = Race(false).car;
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Fire1", -0.4f);
        Input.SetAxis("Fire2", -1);
        Scenes.Frames(1);
        // Player one follows Vertical and Horizontal: 1 gives 15000 torque and 0.5 gives a steer
        // of 15, so a full axis means 30 degrees.
        AssertDriven(player1, 15000, 15);
        // Player two follows Fire1 and Fire2 instead: -0.4 gives -6000 torque and -1 gives -30
        // degrees of steering.
        AssertDriven(player1.driver.otherCar, 15000 * -0.4f, -30);
    }

    private static void AssertDriven(Car car, float torque, float steer)
    {
        // All four colliders get the torque, while only the front colliders steer, and the front
        // wheel models turn by the same angle on y.
        Assert.Equal(new[] { torque, torque, torque, torque, steer, steer, steer, steer }, new[] {
            car.leftFrontCollider.motorTorque, car.leftRearCollider.motorTorque, car.rightFrontCollider.motorTorque, car.rightRearCollider.motorTorque,
            car.leftFrontCollider.steerAngle, car.rightFrontCollider.steerAngle, car.leftFrontWheel.transform.localEulerAngles.y, car.rightFrontWheel.transform.localEulerAngles.y });
    }

    [Fact]
    public void OnlyAWallCollisionPlaysTheCollisionSound()
    {
        Car car = Race(true).car;
        // The tree keeps the default tag "Untagged", so only the second collision counts.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Tree") });
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Wall") { tag = "Wall" } });
        Assert.Equal(1, car.collisionSound.plays);
    }

    [Fact]
    public void FinishLineCountsALapOnceAndOnlyAfterAllCheckpoints()
    {
        Driver driver = Race(true);
        // Checkpoint 3 is skipped, so reaching the finish line must not count a lap.
        foreach (Vector3 point in new[] { Scenes.lap[0], Scenes.lap[1], Scenes.lap[3] })
        {
            driver.transform.position = point;
            Scenes.Frames(1);
        }
        Assert.Equal("Runde 1 / 3", driver.roundInfo.text);
        Scenes.DriveLap(driver.gameObject);
        Scenes.Frames(1);
        Assert.Equal("Runde 2 / 3", driver.roundInfo.text);
        Assert.Equal(2, driver.countdownGoSound.plays);
        // The finish is reached seven frames after the "Los!" frame (three here and four in
        // DriveLap), so 7 × 0.5 gives 3.5 sec.
        Assert.Equal("Runde 1: 3.5 sec", driver.timeInfo1.text);
        Assert.Equal("Runde 2: 0.0 sec", driver.timeInfo2.text);
    }

    [Fact]
    public void FinishingHidesTheCarShowsTheBackButtonAndTheFirstWins()
    {
        Driver player1 = Race(false);
        Driver player2 = player1.otherCar.driver;
        for (int lap = 0; lap < 6; lap++)
        {
            // Player two drives the first three laps and is hidden after its third, then player
            // one drives three laps and is hidden after its own third.
            Scenes.DriveLap((lap < 3 ? player2 : player1).gameObject);
            Assert.Equal(lap < 2, player2.gameObject.activeSelf);
            Assert.Equal(lap < 5, player1.gameObject.activeSelf);
        }
        Assert.True(player1.backButton.gameObject.activeSelf && player2.backButton.gameObject.activeSelf);
        // Player two finished first, so it wins in green and player one loses in red.
        Assert.Equal(("Gewonnen!", Color.green), (player2.resultInfo.text, player2.resultInfo.color));
        Assert.Equal(("Verloren!", Color.red), (player1.resultInfo.text, player1.resultInfo.color));
    }

    [Fact]
    public void CameraFollowsBehindAndAboveTheCarAndBackLoadsTheMenu()
    {
        Scenes.Start().OnSingePlayerButtonClick();
        Transform car = Scenes.Find("Car").transform;
        car.position = new Vector3(25, 0, 8);
        // Turned 90 degrees on y, the car faces +x, so behind it means smaller x: 19.00 is 25
        // minus 6, and 4.00 is the height.
        car.eulerAngles = new Vector3(0, 90, 0);
        Scenes.Frames(1);
        SinglePlayerMainCamera camera = Scenes.Find("Car Camera").GetComponent<SinglePlayerMainCamera>();
        // Turned with the car and looking down at it: atan(4 / 6) is 33.69 degrees.
        Assert.Equal("(19.00, 4.00, 8.00) (33.69, 90.00, 0.00)", $"{camera.transform.position} {camera.transform.eulerAngles}");
        camera.OnBackButtonClick();
        Assert.NotNull(Scenes.Find("Main Camera").GetComponent<MenuMainCamera>());
    }

    [Fact]
    public void SpeedOnZIsClampedToMaxSpeedBothWays()
    {
        Rigidbody body = Race(true).GetComponent<Rigidbody>();
        body.velocity = new Vector3(1, 2, 12);
        Scenes.Frames(1);
        // Only z is held to 5, and x and y pass through unchanged.
        Assert.Equal(new Vector3(1, 2, 5), body.velocity);
        body.velocity = new Vector3(1, 2, -12);
        Scenes.Frames(1);
        // A backward speed is held to the same limit, giving -5.
        Assert.Equal(new Vector3(1, 2, -5), body.velocity);
    }
}
