/*
 * Exercises each mini-game with objects built by hand. Timer sets mGameManager.lvlnum and creates
 * the gameTimer that each player or controller points its timerManager at. Tests then feed keys
 * through Input's down, held and up sets, send Unity messages such as OnMouseDown,
 * OnTriggerEnter2D and OnCollisionEnter2D directly, and step Loop by frames or simulated seconds.
 * Several runs end the same way: a losing hit shows the shop, closing it loads the gameover scene
 * about a second later, and mGameManager.finalScore carries the run's score.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : World
{
	/// <summary>
	/// The temp score and time fields carry a run into its replay, so they are zeroed here to keep
	/// one test's run out of the next.
	/// </summary>
	public GameTests() : base("game")
	{
		mGameManager.topiSakti = false;
		mGameManager.replayBonus = false;
		mGameManager.instance.tempScore = 0;
		mGameManager.instance.tempTimerCount = 0;
		mGameManager.instance.tempTimeSec = 0;
		Make<mAppsFlyerManager>();
	}

	/// <summary>
	/// lvlnum has to be set before the timer is made because it selects the game the timer serves.
	/// </summary>
	static gameTimer Timer(int game)
	{
		mGameManager.lvlnum = game;
		return Make<gameTimer>(t =>
		{
			t.timeText = Ui<Text>("time");
			t.loadingWindow = new GameObject("loadingWindow");
			t.loading = new GameObject("loading");
		}, "timer");
	}

	/// <summary>
	/// Press only fills the down set. A test that needs a key kept down adds it to Input.held
	/// itself, as the pillar and stick games do.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.down.Add(key);
		Loop.Frame();
	}

	static void Release(KeyCode key)
	{
		Input.held.Remove(key);
		Input.up.Add(key);
		Loop.Frame();
	}

	/// <summary>
	/// Builds a tagged 2D box collider on the Default layer and returns it for trigger messages.
	/// </summary>
	static Collider2D Hit(string tag) => Tagged(tag, "Default", typeof(BoxCollider2D)).GetComponent<Collider2D>();

	static Transform Point(GameObject parent, float x, float y)
	{
		Transform t = Child(parent, "point").transform;
		t.localPosition = new Vector3(x, y, 0);
		return t;
	}

	/// <summary>
	/// Builds a ground-tagged box on the Ground layer, centred at x with the given width and its
	/// centre at y = -1.
	/// </summary>
	static GameObject Ground(float x, float width = 1f)
	{
		GameObject g = Tagged("ground", "Ground", typeof(BoxCollider2D));
		g.GetComponent<BoxCollider2D>().size = new Vector2(width, 1);
		g.transform.position = new Vector3(x, -1, 0);
		return g;
	}

	[Fact]
	public void ChooseAGame()
	{
		Make<allgamebtn>().clicked(3);
		Loop.Frame();
		Assert.Equal(3, mGameManager.lvlnum);
		Assert.Equal("transisi", Scene);
		Sprite[] sprites = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
		// With lvlnum 3 from the click above, instruks is expected to show sprites[3].
		instruks shown = Make<instruks>(i => i.allSpriite = sprites, null, typeof(SpriteRenderer));
		Loop.Frame();
		Assert.Same(sprites[3], shown.GetComponent<SpriteRenderer>().sprite);
		Make<startgamebtn>().SendMessage("OnMouseDown");
		Loop.Frame();
		Assert.Equal("game3", Scene);
		// Starting the game must log exactly one event, play_game.
		Assert.Equal(new[] { "play_game" }, AppsFlyer.events);
	}

	[Fact]
	public void StartARunAndCountTheTime()
	{
		// canStartGame stays false until the reply of 4 is loaded into stickHeroGamePlay.ktpCount.
		// The request carries the player's email as a query parameter.
		server.Reply("get_ktp.php", "4");
		emailManager.mEmail = "ani@mail.id";
		gameTimer timer = Timer(7);
		Assert.False(mGameManager.canStartGame);
		Loop.Run(0.1f);
		Assert.True(mGameManager.canStartGame);
		Assert.False(timer.loadingWindow.activeSelf);
		Assert.Equal(4, stickHeroGamePlay.ktpCount);
		Assert.Equal("ani@mail.id", server.Last("get_ktp.php").query["email"]);
		Assert.Equal("00:00:00", timer.timeText.text);
		// Three simulated seconds show 00:00:03. replayTime saves those 3 seconds, and with
		// topiSakti on, a new timer resumes from that value.
		timer.startTimerCount();
		Loop.Run(3f);
		Assert.Equal("00:00:03", timer.timeText.text);
		timer.replayTime();
		Assert.Equal(3, mGameManager.instance.tempTimeSec);

		mGameManager.topiSakti = true;
		gameTimer replayed = Timer(2);
		Loop.Frame();
		Assert.Equal("00:00:03", replayed.timeText.text);
	}

	/// <summary>
	/// jumpF 10, delay 0.2 and grav 2 are the values the tap asserts below check against.
	/// </summary>
	player2 Climber(gameTimer timer) => Make<player2>(p =>
	{
		p.shop = Hidden("shop");
		p.scoreText = Ui<Text>("score");
		p.camTrans = Make<cam2>(c => c.player = p.transform, "camera").transform;
		p.timerManager = timer.gameObject;
		p.touchObj = new GameObject("touch");
		p.mBuletan = Hidden("buletan");
		p.rebornPanel = Hidden("reborn", typeof(Animation));
		p.jumpF = 10;
		p.delay = 0.2f;
		p.grav = 2;
	}, "player", typeof(Rigidbody2D));

	[Fact]
	public void Game2TapToClimbThenLoseTheRun()
	{
		gameTimer timer = Timer(2);
		player2 p = Climber(timer);
		var escape = Make<closePopUp>(c => c.game = 2);
		Loop.Run(0.3f);
		// The first tap after the 0.3 s warm-up scores 1, sets vertical velocity to 10 and gravity
		// to 2, and hides the hint. A tap 0.1 s later falls inside the 0.2 s delay and scores
		// nothing. A tap another 0.2 s later scores 2.
		p.SendMessage("OnMouseDown");
		Assert.Equal("1", p.scoreText.text);
		Assert.Equal(10, p.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Equal(2, p.GetComponent<Rigidbody2D>().gravityScale);
		Assert.False(p.touchObj.activeSelf);
		Loop.Run(0.1f);
		p.SendMessage("OnMouseDown");
		Assert.Equal("1", p.scoreText.text);
		Loop.Run(0.2f);
		p.SendMessage("OnMouseDown");
		Assert.Equal("2", p.scoreText.text);

		// Once the player is placed at x = 4, the next frame must give it a leftward horizontal
		// velocity.
		p.transform.position = new Vector3(4, 0, 0);
		Loop.Frame();
		Assert.True(p.GetComponent<Rigidbody2D>().velocity.x < 0);

		Loop.Run(2f);
		// Leaving the screen ends the run and shows the shop, and Escape closes it. After 1.1 s
		// the gameover scene loads with a final score of 2 and 2 whole seconds on the clock.
		p.SendMessage("OnBecameInvisible");
		Assert.True(p.shop.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(p.shop.activeSelf);
		Loop.Run(1.1f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(2, (int)mGameManager.finalScore);
		Assert.Equal(2, (int)mGameManager.timerCount);
	}

	[Fact]
	public void MagicHatEndsTheRunWithoutTheShopAndReplaysItOnce()
	{
		// With the magic hat and a replay bonus, a lost run shows no shop. The player is destroyed
		// and the scene stays on game, with tempScore 1 and tempTimeSec 2 saved. replayBonus is
		// cleared so the replay happens only once.
		mGameManager.topiSakti = true;
		mGameManager.replayBonus = true;
		gameTimer timer = Timer(2);
		player2 p = Climber(timer);
		Loop.Run(0.3f);
		p.SendMessage("OnMouseDown");
		Loop.Run(2f);
		p.SendMessage("OnBecameInvisible");
		Assert.False(p.shop.activeSelf);
		Loop.Run(1.1f);
		Assert.False(p);
		Assert.Equal("game", Scene);
		Assert.Equal(1, mGameManager.instance.tempScore);
		Assert.Equal(2, mGameManager.instance.tempTimeSec);
		Assert.False(mGameManager.replayBonus);

		// The replayed run shows the reborn panel, and a tap while it is up gives no jump.
		p = Climber(Timer(2));
		Loop.Run(0.3f);
		Assert.True(p.rebornPanel.activeSelf);
		p.SendMessage("OnMouseDown");
		Assert.Equal(0, p.GetComponent<Rigidbody2D>().velocity.y);
	}

	[Fact]
	public void Game1PillarJumper()
	{
		gameTimer timer = Timer(1);
		GameObject first = Ground(0), second = Ground(3);
		player1 p = Make<player1>(p =>
		{
			p.left = Point(p.gameObject, -0.3f, -0.7f);
			p.middle = Point(p.gameObject, 0, -0.7f);
			p.right = Point(p.gameObject, 0.3f, -0.7f);
			p.bar = new GameObject("bar");
			p.allBar = new GameObject("allBar");
			p.timerManager = timer.gameObject;
			p.shop = Hidden("shop");
			p.scoretext = Ui<Text>("score");
			p.touchObj = new GameObject("touch");
			p.maxForce = 1300;
		}, "player", typeof(Rigidbody2D), typeof(Animator));
		// Releasing the mouse hides the touch hint. Landing on the starting pillar scores nothing.
		Loop.Frame();
		Input.up.Add(KeyCode.Mouse0);
		Loop.Frame();
		Assert.False(p.touchObj.activeSelf);
		p.SendMessage("OnCollisionEnter2D", new Collision2D(first));
		Assert.Equal("0", p.scoretext.text);

		// Holding Space for 0.5 s builds powerx and shows the power bar. Releasing it applies a
		// force of (160, 800) and hides the bar.
		Input.held.Add(KeyCode.Space);
		Loop.Run(0.5f);
		Assert.True(p.powerx > 0);
		Assert.True(p.allBar.activeSelf);
		Release(KeyCode.Space);
		Assert.Equal(new Vector2(160, 800), p.GetComponent<Rigidbody2D>().force);
		Assert.False(p.allBar.activeSelf);

		// Two collision messages for the next pillar count once. Landing on the starting pillar
		// again at x = 9 adds nothing.
		p.transform.position = new Vector3(3, 0, 0);
		p.SendMessage("OnCollisionEnter2D", new Collision2D(second));
		p.SendMessage("OnCollisionEnter2D", new Collision2D(second));
		Assert.Equal("1", p.scoretext.text);
		p.transform.position = new Vector3(9, 0, 0);
		p.SendMessage("OnCollisionEnter2D", new Collision2D(first));
		Assert.Equal("1", p.scoretext.text);

		p.SendMessage("OnTriggerEnter2D", Hit("enemy"));
		Assert.True(p.shop.activeSelf);
	}

	[Fact]
	public void Game3Runner()
	{
		gameTimer timer = Timer(3);
		GameObject ground = Ground(0, 100);
		player3 p = Make<player3>(p =>
		{
			Child(p.gameObject, "player", typeof(Animator));
			p.left = Point(p.gameObject, -0.3f, -0.7f);
			p.middle = Point(p.gameObject, 0, -0.7f);
			p.right = Point(p.gameObject, 0.3f, -0.7f);
			p.camTrans = Make<cam3>(c => c.player = p.transform, "camera").transform;
			p.timerManager = timer.gameObject;
			p.shop = Hidden("shop");
			p.quad = new GameObject("quad", typeof(Renderer));
			p.bayangan = new GameObject("bayangan");
			p.touchObj = new GameObject("touch");
			p.scoreText = Ui<Text>("score");
			p.speed = 4;
			p.jumpF = 8;
		}, "player", typeof(Rigidbody2D), typeof(BoxCollider2D));
		// At speed 4 the runner covers about 4 units in 1 s, and the camera follows past x = 1.
		Loop.Frame();
		Press(KeyCode.Space);
		Assert.False(p.touchObj.activeSelf);
		Loop.Run(1f);
		Assert.InRange(p.transform.position.x, 3.9f, 4.1f);
		Assert.True(p.camTrans.position.x > 1f);

		Rigidbody2D body = p.GetComponent<Rigidbody2D>();
		// After two more presses in the air, a press with velocity zeroed gives no lift. After
		// landing, a press sets vertical velocity to jumpF, which is 8.
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		body.velocity = Vector2.zero;
		Press(KeyCode.Space);
		Assert.Equal(0, body.velocity.y);
		p.transform.position = new Vector3(p.transform.position.x, 0, 0);
		p.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
		Press(KeyCode.Space);
		Assert.Equal(8, body.velocity.y);

		// Twenty points score 20 and raise speed from 4 to 5. Touching an enemy opens the shop.
		for (int i = 0; i < 20; i++) p.SendMessage("OnTriggerEnter2D", Hit("poin"));
		Assert.Equal("20", p.scoreText.text);
		Assert.Equal(5f, p.speed);
		p.SendMessage("OnCollisionEnter2D", new Collision2D(Tagged("enemy")));
		Assert.True(p.shop.activeSelf);
	}

	[Fact]
	public void Game4JumpAndStrike()
	{
		gameTimer timer = Timer(4);
		Ground(0, 10);
		GameObject boss = Prefab("raksasa", typeof(Animator), typeof(raksasa));
		boss.GetComponent<raksasa>().barDarah = Child(boss, "bar").transform;
		player4 p = Make<player4>(p =>
		{
			p.buletan = Hidden("buletan");
			p.buletanHit = Hidden("buletanHit");
			p.timerManager = timer.gameObject;
			p.shop = Hidden("shop");
			p.weaponTop = Hidden("top");
			p.weaponBot = Hidden("bot");
			p.groundCheck = Point(p.gameObject, 0, -0.7f);
			p.scoreText = Ui<Text>("score");
			p.jumpF = 9;
			p.raksasa = boss;
			p.touchObj = new GameObject("touch");
		}, "Player4", typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
		GameObject body = Child(p.gameObject, "body", typeof(player4Body));
		Loop.Frame();
		// Two Space presses make a jump at jumpF 9 and show the top weapon.
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		Assert.Equal(9, p.GetComponent<Rigidbody2D>().velocity.y);
		Assert.True(p.weaponTop.activeSelf);

		// Five enemy hits make the score 5. Five weapon hits on the giant, one per frame, are
		// expected to raise it to 25.
		for (int i = 0; i < 5; i++) p.SendMessage("OnTriggerEnter2D", Hit("enemy"));
		Assert.Equal("5", p.scoreText.text);
		raksasa giant = Object.FindObjectOfType<raksasa>();
		Loop.Frame();
		for (int i = 0; i < 5; i++)
		{
			giant.SendMessage("OnTriggerEnter2D", Hit("weapon"));
			Loop.Frame();
		}
		Assert.Equal("25", p.scoreText.text);

		// An enemy touching the player4Body child counts as a loss, not a score.
		body.SendMessage("OnTriggerEnter2D", Hit("enemy"));
		Assert.True(p.shop.activeSelf);

		// A bat struck by a weapon is expected to fall at -5 vertical velocity after 0.6 s.
		enemyMovement bat = Make<enemyMovement>(null, "bat", typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
		Loop.Frame();
		bat.SendMessage("OnTriggerEnter2D", Hit("weapon"));
		Loop.Run(0.6f);
		Assert.Equal(-5, bat.GetComponent<Rigidbody2D>().velocity.y);
	}

	[Fact]
	public void TimeBombPushesWhatEntersIt()
	{
		bomWaktu bomb = Make<bomWaktu>(null, "bomb", typeof(Rigidbody2D), typeof(CircleCollider2D));
		Rigidbody2D body = new GameObject("body", typeof(Rigidbody2D), typeof(BoxCollider2D)).GetComponent<Rigidbody2D>();
		// With the bomb at the origin and the body 2 units to the right, the test expects a push
		// of 60 along x, within three decimals.
		body.position = new Vector2(2, 0);
		bomb.SendMessage("OnTriggerEnter2D", body.GetComponent<Collider2D>());
		Assert.Equal(60f, body.force.x, 3);
	}

	[Fact]
	public void Game6SinkingDiver()
	{
		gameTimer timer = Timer(6);
		GameObject[] junk = Enumerable.Range(0, 8).Select(i => Prefab("junk" + i)).ToArray();
		GameObject shark = Prefab("shark");
		GameObject cam = new GameObject("camera");
		player6 p = Make<player6>(p =>
		{
			p.cam = cam;
			cam.AddComponent<camGame6>().player = p.transform;
			p.shop = Hidden("shop");
			p.scoreText = Ui<Text>("score");
			p.timerManager = timer.gameObject;
			p.myBubble = Prefab("bubble");
			p.buletan = Hidden("buletan");
			p.buletan2 = Hidden("buletan2");
			p.pecahan = Hidden("pecahan");
			p.touchObj = new GameObject("touch");
			p.rebornPanel = Hidden("reborn", typeof(Animation));
			// Yspeed -1 sets the base sinking speed that the velocity check below builds on.
			p.Yspeed = -1;
		}, "player", typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
		Make<spawner6>(s =>
		{
			s.allObject = junk;
			s.shark = shark;
			s.player = p.transform;
			s.delay = 1;
		});
		Loop.Frame();
		Press(KeyCode.Space);
		Assert.False(p.touchObj.activeSelf);
		// A tilt of 0.5 along x over 6 s must give a velocity of (4, -1.2). The camera must follow
		// below y = -8, and exactly one shark clone may exist.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		p.transform.position = new Vector3(0, -10, 0);
		Loop.Run(6f);
		Assert.Equal(new Vector2(4, -1.2f), p.GetComponent<Rigidbody2D>().velocity);
		Assert.True(cam.transform.position.y < -8f);
		Assert.Single(Object.FindObjectsOfType<Transform>().Where(t => t.name == "shark(Clone)"));

		// One point scores 1, and an enemy opens the shop. Closing it leads to gameover with a
		// final score of 1.
		p.SendMessage("OnTriggerEnter2D", Hit("poin"));
		Assert.Equal("1", p.scoreText.text);
		p.SendMessage("OnTriggerEnter2D", Hit("enemy"));
		Assert.True(p.shop.activeSelf);
		p.CloseShop();
		Loop.Run(1.1f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(1, (int)mGameManager.finalScore);
	}

	[Fact]
	public void Game7StickBridge()
	{
		// The KTP count starts at 2 from the reply, and tempScore 5 is carried into the run, so a
		// pickup later gives 6 and 3.
		server.Reply("get_ktp.php", "2");
		mGameManager.instance.tempScore = 5;
		gameTimer timer = Timer(7);
		GameObject start = Ground(0, 2);
		start.transform.position = Vector3.zero;
		GameObject ground = Prefab("ground", typeof(BoxCollider2D), typeof(ground_ahok));
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.GetComponent<BoxCollider2D>().size = new Vector2(10, 1);
		GameObject stick = Prefab("stick", typeof(SpriteRenderer), typeof(BoxCollider2D));
		stick.layer = ground.layer;
		stick.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(10, 10), new Rect(0, 0, 10, 10), Vector2.zero);
		stick.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
		stick.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.05f);
		Child(stick, "checker", typeof(stick_ahok));
		GameObject ktp = Prefab("ktp");
		Child(ktp, "poin", typeof(BoxCollider2D)).tag = "poin";

		GameObject gamePlay = new GameObject("gamePlay", typeof(AudioSource));
		heroMovement_ahok hero = Make<heroMovement_ahok>(h =>
		{
			h.transform.position = new Vector3(0, 1, 0);
			h.speed = 2;
			h.groundChecker1 = Point(h.gameObject, 0, -0.5f);
			h.groundChecker2 = Point(h.gameObject, 0, -1.1f);
			h.GamePlay = gamePlay.transform;
			h.cam = Make<stickCamera>(c => c.player = h.transform, "camera").gameObject;
		}, "hero");
		// The object stays inactive while its fields are assigned. Unity therefore runs the
		// component's Awake only on activation, with everything already set.
		gamePlay.SetActive(false);
		stickHeroGamePlay play = gamePlay.AddComponent<stickHeroGamePlay>();
		play.ground = ground;
		play.stick = stick;
		play.ktp = ktp;
		play.shop = Hidden("shop");
		play.retryPanel = new GameObject("retry");
		play.timerManager = timer.gameObject;
		play.scoretext = Ui<Text>("score");
		play.touchGame = new GameObject("touch");
		play.popupAhok = Hidden("popupAhok");
		play.rebornPanel = Hidden("reborn");
		play.ktpText = Ui<Text>("ktp");
		gamePlay.SetActive(true);
		Loop.Run(0.1f);
		Release(KeyCode.Space);
		Assert.False(play.touchGame.activeSelf);

		ground_ahok next = heroMovement_ahok.nextGround.GetComponent<ground_ahok>();
		// The stick starts at length 1 and grows 0.6 per frame toward the next ground's midpoint
		// times 10 minus 5, capped at 27. For a midpoint of 2 the target is 15 and frames =
		// ceil(14 / 0.6) = 24, for an expected length of 15.4. The Press frame plus (frames - 1)
		// steps of 0.02 s gives exactly frames growth frames.
		float target = Mathf.Min((next.getminPos() + next.getmaxPos()) / 2 * 10 - 5, 27);
		int frames = Mathf.CeilToInt((target - 1) / 0.6f);
		Press(KeyCode.Space);
		Input.held.Add(KeyCode.Space);
		Loop.Run((frames - 1) * 0.02f);
		Transform grown = play.activeStick;
		Assert.InRange(grown.localScale.y, 1 + 0.6f * frames - 0.01f, 1 + 0.6f * frames + 0.01f);
		Release(KeyCode.Space);
		Loop.Run(4f);
		// After the walk, the hero must be past the far edge of that ground, and nextGround must
		// have moved on.
		Assert.True(hero.transform.position.x > next.getmaxPos());
		Assert.NotSame(next.transform, heroMovement_ahok.nextGround);
		Transform card = Object.FindObjectsOfType<Transform>().First(t => t.name == "ktp(Clone)");
		hero.SendMessage("OnTriggerEnter2D", card.Find("poin").GetComponent<Collider2D>());
		Assert.Equal("6", play.scoretext.text);
		Assert.Equal(3, stickHeroGamePlay.ktpCount);
		Assert.False(play.shop.activeSelf);

		// From x = 20 a quick press and release grows only a short stick, so the hero falls.
		// survive turns false and the shop opens. After closing it, gameover keeps KTP 3 and score
		// 6.
		hero.transform.position = new Vector3(20, 1, 0);
		Press(KeyCode.Space);
		Release(KeyCode.Space);
		Loop.Run(1f);
		Assert.False(stickHeroGamePlay.survive);
		Assert.True(play.shop.activeSelf);
		play.CloseShop();
		Loop.Run(1.1f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(3, (int)mGameManager.ktp);
		Assert.Equal(6, (int)mGameManager.finalScore);
	}

	/// <summary>
	/// Finds a block by its position rounded to whole grid units. It throws if no block sits there.
	/// </summary>
	static Balok At(int x, int y) => Object.FindObjectsOfType<Balok>().First(b => Mathf.RoundToInt(b.transform.position.x) == x && Mathf.RoundToInt(b.transform.position.y) == y);

	/// <summary>
	/// Hovering two blocks in turn swaps them, and one second covers the swap and any clearing.
	/// </summary>
	static void Swap(Balok a, Balok b)
	{
		a.SendMessage("OnMouseEnter");
		b.SendMessage("OnMouseEnter");
		Loop.Run(1f);
	}

	[Fact]
	public void Game5BlockBoard()
	{
		gameTimer timer = Timer(5);
		GameObject ledak = Prefab("ledak");
		GameObject[] blocks = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject b = Prefab("balok" + i, typeof(BoxCollider2D), typeof(Balok));
			b.GetComponent<Balok>().ID = i;
			b.GetComponent<Balok>().ledak = ledak;
			return b;
		}).ToArray();
		game5Controller board = Make<game5Controller>(g =>
		{
			g.balokPrefab = blocks;
			g.shop = Hidden("shop");
			g.timerManager = timer.gameObject;
			g.scoreText = Ui<Text>("score");
		});
		Loop.Frame();
		// IDs become (x + 2y) mod 4. Row neighbours differ by 1 and column neighbours by 2, so no
		// three in a line match. Setting (1,0) to 0 makes row 0 read 0,0,2,3.
		Assert.Equal(36, Object.FindObjectsOfType<Balok>().Length);
		foreach (Balok b in Object.FindObjectsOfType<Balok>())
			b.ID = (Mathf.RoundToInt(b.transform.position.x) + 2 * Mathf.RoundToInt(b.transform.position.y)) % 4;
		At(1, 0).ID = 0;

		// Swapping (2,0) and (3,0) gives row 0 as 0,0,3,2 and makes no match. The blocks move back
		// and the score stays 0.
		Balok two = At(2, 0), three = At(3, 0);
		Swap(two, three);
		Assert.Same(two, At(2, 0));
		Assert.Same(three, At(3, 0));
		Assert.Equal("0", board.scoreText.text);

		// Swapping (2,0) with (2,1), whose ID is (2 + 2) mod 4 = 0, makes row 0 start 0,0,0. Three
		// blocks clear, refills keep the count at 36, and at least three blast effects appear.
		Swap(At(2, 0), At(2, 1));
		Assert.True(int.Parse(board.scoreText.text) >= 3);
		Assert.Equal(36, Object.FindObjectsOfType<Balok>().Length);
		Assert.True(Object.FindObjectsOfType<Transform>().Count(t => t.name == "ledak(Clone)") >= 3);
		Assert.False(board.shop.activeSelf);

		// With every ID unique, no swap can match, and after this swap the shop is expected.
		// Escape must not log errors.
		int id = 10;
		foreach (Balok b in Object.FindObjectsOfType<Balok>()) b.ID = id++;
		Swap(At(0, 0), At(1, 0));
		Assert.True(board.shop.activeSelf);
		int score = int.Parse(board.scoreText.text);
		Press(KeyCode.Escape);
		Assert.Empty(Loop.errors);
		board.CloseShop();
		Loop.Run(1.1f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(score, (int)mGameManager.finalScore);
	}

	/// <summary>
	/// Each item has three sets of nine things. Indices 0 to 5 are tagged Point, 7 is Special, and
	/// 6 and 8 are Obstacle. An Effect child holds an Obstacle and a Point child.
	/// </summary>
	static GameObject Item(int index)
	{
		GameObject item = new GameObject("item" + index, typeof(QuadeRel_ItemController));
		for (int game = 0; game < 3; game++)
		{
			GameObject set = Child(item, "game" + game, typeof(Animation));
			for (int i = 0; i < 9; i++) Child(set, "thing" + i).tag = i < 6 ? "Point" : i == 7 ? "Special" : "Obstacle";
		}
		GameObject effect = Child(item, "Effect", typeof(Animation));
		Child(effect, "Obstacle");
		Child(effect, "Point");
		return item;
	}

	[Fact]
	public void Game9CatchTheFallingItems()
	{
		gameTimer timer = Timer(9);
		Make<Camera>(null, "camera").tag = "MainCamera";
		Make<QuadeRel_SoundController>(null, "sound", typeof(AudioSource));
		GameObject player = new GameObject("player", typeof(BoxCollider));
		GameObject[] Two(string name) => new[] { Hidden(name + 0), Hidden(name + 1) };
		QuadeRel_PlayerController look = Make<QuadeRel_PlayerController>(p =>
		{
			p.smokeKanan = new GameObject("kanan");
			p.smokeKiri = new GameObject("kiri");
			p.playerGame1 = Two("p1");
			p.playerGame2 = Two("p2");
			p.playerGame3 = Two("p3");
			foreach (GameObject g in p.playerGame1.Concat(p.playerGame2).Concat(p.playerGame3)) Child(g, "Kepala", typeof(SpriteRenderer));
			p.playerIcon1 = Two("i1");
			p.playerIcon2 = Two("i2");
			p.playerIcon3 = Two("i3");
		}, "look");
		look.transform.SetParent(player.transform);
		GameObject guide = Hidden("guide", typeof(Animation));
		Child(guide, "Text", typeof(Text));
		Child(guide, "Text2", typeof(Text));
		QuadeRel_GameController game = Make<QuadeRel_GameController>(g =>
		{
			g.gameBG = new[] { Hidden("bg1"), Hidden("bg2"), Hidden("bg3") };
			g.player = player.transform;
			g.mrceban = Ui<Image>("mrceban").rectTransform;
			g.posX = new[] { -2f, -1f, 0f, 1f, 2f };
			g.chooseScreen = new GameObject("choose");
			g.effectHit = Prefab("hit");
			g.effectPoint = Prefab("point");
			g.effectBerubah = Prefab("berubah");
			g.shop = Hidden("shop");
			g.guideBox = guide;
			g.items = Enumerable.Range(0, 8).Select(Item).ToArray();
			g.scoreText = Ui<Text>("score");
			g.rebornPanel = Hidden("reborn");
		});
		Make<closePopUp>(c => c.game = 9);
		Loop.Run(0.1f);
		// Game2 switches to the second background and the second player look.
		game.Game2();
		Assert.True(game.gameBG[1].activeSelf);
		Assert.True(look.playerGame2[0].activeSelf);

		// Holding the mouse at the right screen edge for 0.5 s must carry the player past x = 2,
		// the last lane in posX.
		Input.held.Add(KeyCode.Mouse0);
		Input.mousePosition = new Vector3(Screen.width, Screen.height / 2, 0);
		Loop.Run(0.5f);
		Assert.True(player.transform.position.x > 2f);
		Release(KeyCode.Mouse0);
		Loop.Run(3.2f);

		QuadeRel_ItemController falling = game.items.Select(i => i.GetComponent<QuadeRel_ItemController>()).First(i => i.falling);
		Loop.Frame();
		Assert.True(falling.transform.position.y < 6f);
		// A Point catch scores 1 and stops the item falling. A Special catch adds 10, for 11, and
		// turns special on until it wears off within 8.1 s.
		falling.type = "Point";
		falling.SendMessage("OnTriggerEnter2D", Hit("Hit"));
		Assert.Equal(1, game.score);
		Assert.False(falling.falling);
		falling.type = "Special";
		falling.SendMessage("OnTriggerEnter2D", Hit("Hit"));
		Assert.Equal(11, game.score);
		Assert.True(game.special);
		Loop.Run(8.1f);
		Assert.False(game.special);

		// 65 more seconds must run without errors and push countToUpSpeed above 100.
		Loop.Run(65f);
		Assert.Empty(Loop.errors);
		Assert.True(game.countToUpSpeed > 100);

		// The first obstacle hit leaves the game playing with playGame at 1 and no shop. The
		// second hit opens the shop.
		falling.type = "Obstacle";
		falling.SendMessage("OnTriggerEnter2D", Hit("Player"));
		Loop.Run(1.1f);
		Assert.Equal(1, look.playGame);
		Assert.True(game.play);
		Assert.False(game.shop.activeSelf);
		falling.type = "Obstacle";
		falling.SendMessage("OnTriggerEnter2D", Hit("Player"));
		Loop.Run(1.1f);
		Assert.True(game.shop.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(game.shop.activeSelf);
		Loop.Run(1.1f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(game.score, (int)mGameManager.finalScore);
	}

	/// <summary>
	/// With a null parent this makes a root object, otherwise a child. Each part name becomes an
	/// Animation child.
	/// </summary>
	static GameObject Body(GameObject parent, string name, params string[] parts)
	{
		GameObject body = parent == null ? new GameObject(name) : Child(parent, name);
		foreach (string part in parts) Child(body, part, typeof(Animation));
		return body;
	}

	/// <summary>
	/// Builds a tagged 3D box collider for OnTriggerEnter. The name defaults to the tag.
	/// </summary>
	static Collider Thing(string tag, string name = null)
	{
		GameObject go = Tagged(tag, "Default", typeof(BoxCollider));
		go.name = name ?? tag;
		return go.GetComponent<Collider>();
	}

	[Fact]
	public void Game8DrasariaRunner()
	{
		Make<mAdMobManager>();
		gameTimer timer = Timer(8);
		Transform cam = Make<DrasariaCameraScroller>(null, "camera").transform;
		GameObject sound = new GameObject("sound", typeof(AudioSource), typeof(DrasariaSoundController));
		Child(sound, "RunStep", typeof(AudioSource));
		Make<DrasariaSpawnerController>();
		DrasariaPlayerController runner = Make<DrasariaPlayerController>(p =>
		{
			Child(Child(p.gameObject, "Friend"), "Shadow");
			GameObject chars = Child(Child(p.gameObject, "Player"), "Char");
			Body(chars, "Char1", "run", "jump", "slide", "die");
			Body(chars, "Char2", "run", "jump", "slide", "die");
			p.friend = Body(null, "friend");
			Body(p.friend, "MrRensaren", "run", "slide", "jump");
			p.effectBerubah = p.effectMrRensaren = p.effectHit = Prefab("effect");
			p.spawnEffectBerubah = p.spawnEffectMrRensaren = p.spawnEffectHit = p.transform;
			p.anim = p.gameObject.AddComponent<Animation>();
			p.animFriend = p.friend.AddComponent<Animation>();
		}, "runner", typeof(BoxCollider));
		GameObject drasaria = new GameObject("drasaria");
		Child(Child(drasaria, "BoxBar"), "Bar", typeof(RectTransform));
		GameObject coinSpecial = Prefab("coinSpecial", typeof(DrasariaCoinFlyingController));
		DrasariaGameController game = Make<DrasariaGameController>(g =>
		{
			g.player1 = Body(null, "player1", "jump", "slide");
			g.player2 = Body(null, "player2", "jump", "slide");
			g.player1Special = new GameObject("player1Special");
			g.player2Special = new GameObject("player2Special");
			g.friend = Body(null, "friendBody", "jump", "slide");
			g.coinImage = new GameObject("coinImage");
			g.drasaria = drasaria;
			g.mask = new GameObject("mask");
			g.box_choosePlayer = new GameObject("choose");
			g.btn_jump = new GameObject("jump");
			g.btn_slide = new GameObject("slide");
			g.btn_drasaria = new GameObject("btnDrasaria");
			g.scoreText = Ui<Text>("score");
			g.coinText = Ui<Text>("coin");
			g.resultJarak = Ui<Text>();
			g.resultCoin = Ui<Text>();
			g.resultScore = Ui<Text>();
			g.resultJarak2 = Ui<Text>();
			g.resultCoin2 = Ui<Text>();
			g.resultScore2 = Ui<Text>();
			g.timer = Hidden("timerPanel");
			g.shop = Hidden("shop");
			g.result = Hidden("result");
			g.rebornPanel = Hidden("reborn", typeof(Animation));
			g.coinSpecial = coinSpecial;
		});
		// On start the banner must be hidden, the screen landscape and player choice shown.
		// Choosing 1 shows player1 and starts play.
		Loop.Run(0.1f);
		Assert.False(mAdMobManager.instance.banner.shown);
		Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
		Assert.True(game.box_choosePlayer.activeSelf);
		game.Choose(1);
		Assert.True(game.player1.activeSelf);
		Assert.True(game.play);
		// Two seconds of running must put the score near 20.
		Loop.Run(2f);
		Assert.InRange((float)game.score, 19.5f, 20.5f);
		Assert.True(cam.position.x > 0);

		// While jumping, Obstacle1 does not end the run. The coin pickup with a flying child
		// raises coins to 1 within 0.6 s, and JumpEnd returns control.
		runner.Jump(null);
		Assert.Equal("JumpPlayerAnimation", runner.anim.playing);
		runner.jumping = true;
		runner.SendMessage("OnTriggerEnter", Thing("Obstacle1"));
		Collider coin = Thing("Coin2");
		Child(coin.gameObject, "Coin", typeof(DrasariaCoinFlyingController)).transform.localPosition = new Vector3(5, 0, 0);
		runner.SendMessage("OnTriggerEnter", coin);
		runner.SendMessage("JumpEnd");
		Assert.True(runner.control);
		Loop.Run(0.6f);
		Assert.Equal(1, (int)game.coin);
		Assert.Equal("1", game.coinText.text);

		// While sliding, Obstacle2 costs nothing, and control is back after 1 s.
		runner.Slide(null);
		Assert.True(runner.sliding);
		runner.SendMessage("OnTriggerEnter", Thing("Obstacle2"));
		Loop.Run(1f);
		Assert.True(runner.control);
		Assert.False(game.gameOver);

		// MrRensaren1 switches on the companion mode and shows the friend object.
		runner.SendMessage("OnTriggerEnter", Thing("MrRensaren1"));
		Assert.True(game.mrRensarenMode);
		Assert.True(runner.friend.activeSelf);

		// After 7 s the special button appears. Using it switches to the special look and ends
		// companion mode. Obstacle1 is then harmless, and the normal look returns within 5.5 s.
		Loop.Run(7f);
		Assert.True(game.btn_drasaria.activeSelf);
		game.Drasaria();
		Assert.True(game.player1Special.activeSelf);
		Assert.False(game.mrRensarenMode);
		runner.SendMessage("OnTriggerEnter", Thing("Obstacle1"));
		Assert.False(game.gameOver);
		Loop.Run(5.5f);
		Assert.True(game.player1.activeSelf);

		// Obstacle3 sets holes and opens the shop within 1.2 s.
		runner.SendMessage("OnTriggerEnter", Thing("Obstacle3"));
		Loop.Run(1.2f);
		Assert.True(runner.holes);
		Assert.True(game.shop.activeSelf);
		// The final score is the whole score plus the whole coin count, checked after closing the
		// shop and waiting 2.6 s.
		int total = (int)game.score + (int)game.coin;
		game.CloseShop();
		Loop.Run(2.6f);
		Assert.Equal("gameover", Scene);
		Assert.Equal(total, (int)mGameManager.finalScore);
		Assert.Empty(Loop.errors);
	}
}
