/*
 * Runs one play session of a number-finding game: the player turns a cube or polygon to find faces
 * whose values follow a level's sequence, then flicks the object diagonally toward one of four
 * holes. Update drives UpdateGamePlay, a per-frame state machine on game_state: input handlers
 * move it forward, ShootCube judges the hole, and NewLevel sets it back to 0 for the next level. A
 * countdown in time_left crossfades the play and warning music, and when it runs out a life is
 * lost; hits, misses and difficulty decide time bonuses, life refills and the PlayerPrefs
 * highscore. Start must run first, because it binds the audio sources and GUI components and loads
 * level 1. An ad, the Escape key and the pause menu with its volume sliders all go through
 * SetPause and ResumeGame.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Play controller.
/// </summary>
public class PlayController : MonoBehaviour {
  /// <summary>
  /// The cube.
  /// </summary>
  public GameObject cube;
  /// <summary>
  /// The polygon.
  /// </summary>
  public GameObject polygon;
  /// <summary>
  /// Set in Start to either cube or polygon, from GameData.game_object; RotateCurrentObject and
  /// ShootCube act only on this object.
  /// </summary>
  GameObject current_object;

  /// <summary>
  /// The fadenkreuz object.
  /// </summary>
  public GameObject				fadenkreuzObj;
  /// <summary>
  /// fadenkreuz_alpha is the target that UpdateFadenkreuz eases the crosshair toward: NewLevel sets
  /// it to 1 and HandleInputShootToHole sets it to 0.
  /// </summary>
  private GUITexture 				fadenkreuz; float fadenkreuz_alpha;
  /// <summary>
  /// The touch info.
  /// </summary>
  public GameObject TouchInfo;
  /// <summary>
  /// The next info text.
  /// </summary>
  public GameObject NextInfoTxt;	private GUIText    guiNextInfoTxt;
  /// <summary>
  /// The level text.
  /// </summary>
  public GameObject LevelTxt;		private GUIText    guiLevelTxt;
  /// <summary>
  /// The hole number object.
  /// </summary>
  public GameObject[] holeNumberObj;private TextMesh[] holeNumber;
  /// <summary>
  /// The time left object.
  /// </summary>
  public GameObject TimeLeftObj;	private GUIText    guiTimeLeftTxt;
  /// <summary>
  /// The life object.
  /// </summary>
  public GameObject[] lifeObj;		private GUITexture[] lifeTexture;
  /// <summary>
  /// The game over menu.
  /// </summary>
  public GameObject GameOverMenu;
  /// <summary>
  /// GameOverWin activates this once level passes LevelData.GetNumLevels().
  /// </summary>
  public GameObject GameOverWinMenu;
  /// <summary>
  /// The additional infos object.
  /// </summary>
  public GameObject additionalInfosObj;
  /// <summary>
  /// Target of the floating messages, such as time bonuses through NewInfo and the notices from
  /// NumbersChanged and MoreQuads.
  /// </summary>
  private AdditionalInfosController additionalInfo;
  /// <summary>
  /// The muted icon.
  /// </summary>
  public GameObject MutedIcon;
  /// <summary>
  /// The menu pause.
  /// </summary>
  public GameObject MenuPause;
  /// <summary>
  /// The guiskin.
  /// </summary>
  public GUISkin guiskin;
  /// <summary>
  /// The gameover level info.
  /// </summary>
  public GameObject gameover_levelinfo;
  /// <summary>
  /// The gameover success.
  /// </summary>
  public GameObject gameover_success;

  // game play
#region variables
  private int next_number_index;
  /// <summary>
  /// The value the player must find next. It is reloaded from LevelData in NewLevel and after each
  /// correct tap, and ShootCube compares it with the hole value. next_number_index counts the
  /// values of the sequence already found.
  /// </summary>
  private int next_number = 6;

  /// <summary>
  /// primary_rotation holds an orientation snapped to the rotation grid and is reset in each
  /// NewLevel; hold_rotation follows the pointer while the object is dragged.
  /// </summary>
  Quaternion primary_rotation = Quaternion.identity;
  Quaternion hold_rotation = Quaternion.identity;
  int bonus_number;
  /// <summary>
  /// Counts levels started since the last refill; NewLevel clears it after 10 levels on normal or 5
  /// on hard.
  /// </summary>
  int add_life;
#endregion 

  // controls
#region variables
  bool hold;
  /// <summary>
  /// old is the press position, last is the position at the previous drag step, and the two
  /// previous-frame fields lag the pointer by one and two frames so that SetNewPrimaryRotation can
  /// measure the release speed.
  /// </summary>
  Vector3 mouse_old_position;
  Vector3 mouse_last_position;
  Vector3 mouse_current_position;
  Vector3 mouse_previous_frame_position;
  Vector3 mouse_previous_2frame_position;

  bool hide_info;
  /// <summary>
  /// Camera targets that LateUpdate eases toward: near while faces are searched, far while the
  /// object is shot.
  /// </summary>
  Vector3 position_near = new Vector3(0, 5, 0);
  Vector3 position_far  = new Vector3(0, 32, 0);
  Vector3 camera_position = Vector3.zero;
  /// <summary>
  /// touching, touch_timer and touch_xy track a press that may turn into a tap; touch_detected
  /// stays true for one HandleInputSearchNumber call only.
  /// </summary>
  bool touching;
  float touch_timer;
  /// <summary>
  /// Seconds left. Below 5 the warning music fades in, and below 0 TimeOver runs.
  /// </summary>
  float time_left;
  Vector3 touch_xy;
  bool touch_detected;
  /// <summary>
  /// Holds one unit step on x and on z, taken from the flick; a shot needs both, so the object
  /// always travels diagonally.
  /// </summary>
  Vector3 shoot_direction;
#endregion

  #region variables
  float old_distance;
  /// <summary>
  /// Starts at -1, so the first NewLevel always announces the sequence length through MoreQuads.
  /// </summary>
  int old_sequence_length = -1;
  /// <summary>
  /// Set true on every held frame by CalculateHoldRotation and cleared by a detected tap, so on
  /// release it tells a drag from a tap.
  /// </summary>
  bool allow_rotate;
  #endregion

  #region variables
  /// <summary>
  /// 0 skips a frame after NewLevel, 1 is the face search, 2 fills the hole labels, 3 waits for a
  /// flick, 4 moves the object toward a hole.
  /// </summary>
  int game_state;
  int lifes;
  /// <summary>
  /// got_info turns on the "got it" flash, and gotit_alpha_to is its current alpha target, 1 at
  /// first and then 0.
  /// </summary>
  bool got_info;
  float gotit_alpha_to;
  /// <summary>
  /// The ray origin for GetAreaNumber, so the face under the screen centre counts, not the tapped
  /// point.
  /// </summary>
  Vector3 screen_middle;
  /// <summary>
  /// The level.
  /// </summary>
  int level;
  /// <summary>
  /// Value on each face: 6 entries for the cube and 18 for the polygon, indexed by the face
  /// collider's name minus one.
  /// </summary>
  int[] quad_number;
  int sequence_length;
  bool game_over;
  #endregion

  #region variables
  // polygon
  /// <summary>
  /// The object rotation steps.
  /// </summary>
  float object_rotation_steps = 90.0f;
  /// <summary>
  /// Rotation axis scaled by the spin step; RotateCurrentObject multiplies it by speed and
  /// deltaTime each frame.
  /// </summary>
  Vector3 g_rotation = Vector3.zero;
  /// <summary>
  /// Spin speed set on release; it decays every frame until it drops under 0.1.
  /// </summary>
  float speed;
  /// <summary>
  /// Levels since the last "numbers changed" notice, compared with LevelData.GetNewNumbers().
  /// </summary>
  int new_numbers;
  /// <summary>
  /// Scale for the pause-menu sliders, twice Screen.height / 800; a screen 1600 pixels high gives
  /// 4.
  /// </summary>
  float zoomfactor = 1.0f;
  #endregion

  // sound
#region variables 
  float bar_fx_volume;
  /// <summary>
  /// Slider values drawn in OnGUI; a difference from GameData's volume means the slider moved.
  /// </summary>
  float bar_music_volume;
  private AudioSource[] audios_sources;

  AudioSource music_play;
  AudioSource music_warning;
  AudioSource music_game_over;
  /// <summary>
  /// Crossfade weight from 0 to 1 between the play track and the warning track.
  /// </summary>
  float warning_volume;
  AudioSource sound_whoosh;
  AudioSource sound_correct_hole;
  AudioSource sound_wrong_hole;
#endregion

#region variables
  bool pause;
  bool show;
  #endregion


#region init
  /// <summary>
  /// Start this instance.
  /// </summary>
  void Start() {
    game_over = false;
    GameOverMenu.SetActive(false);
    // Quits at once when Unity can check the build and reports that it is not genuine.
    if (Application.genuineCheckAvailable && !Application.genuine) {
      Application.Quit();
    }

    // sounds
    foreach (AudioSource audio_source in this.GetComponents<AudioSource>()) {
      // Sources are matched by clip name, so every field below must find its clip on this
      // GameObject; later calls use them without null checks.
      if (audio_source.clip.name == "piith-find-play") music_play = audio_source;
      if (audio_source.clip.name == "piith-find-warning") music_warning = audio_source;
      if (audio_source.clip.name == "piith-gameover") music_game_over = audio_source;
      if (audio_source.clip.name == "009844864-sfx-woosh-vinyl-tube-62-ear") sound_whoosh = audio_source;
      if (audio_source.clip.name == "023167461-positive-game-sound-2") sound_correct_hole = audio_source;
      if (audio_source.clip.name == "025630403-wrong-guess-buzzer-effect") sound_wrong_hole = audio_source;
    }

    // get gui texture
    fadenkreuz = fadenkreuzObj.GetComponent<GUITexture>();
    guiNextInfoTxt = NextInfoTxt.GetComponent<GUIText>();
    guiTimeLeftTxt = TimeLeftObj.GetComponent<GUIText>();
    guiLevelTxt = LevelTxt.GetComponent<GUIText>();

    additionalInfo = additionalInfosObj.GetComponent<AdditionalInfosController>();

    // turn touchinfo off
    Color c = TouchInfo.GetComponent<Renderer>().material.color;
    // Makes the touch info fully transparent so the "got it" flash starts hidden.
    c.a = 0;
    TouchInfo.GetComponent<Renderer>().material.color = c;

    // init camera position
    transform.position = position_far;


    // get screen properties
    screen_middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);

    // Mute comes before SetMutedIcon; SetMutedIcon also turns mute on by itself when both volumes
    // are under 0.1.
    if (GameData.mute) Mute();

    SetMutedIcon();
    SetFXVolume();
    SetMusicVolume();

    // start sound loop
    music_play.Play();
    // Both tracks run at once, and SetMusicVolume only moves volume between them, so they stay in
    // step.
    music_warning.Play();

    // Example: a screen 1080 pixels high gives 1.35 * 2 = 2.7.
    zoomfactor = Screen.height / 800.0f;
    zoomfactor *= 2.0f;

    bar_fx_volume = GameData.volume_fx;
    bar_music_volume = GameData.volume_music;

    // init
    game_state = 0;
    // The cube snaps to a 90 degree grid and the polygon to a 45 degree grid.
    if (GameData.game_object == (int)SelectObject.ObjectType.cube) {
      current_object = cube;
      object_rotation_steps = 90;
    } else { 
      current_object = polygon; 
      object_rotation_steps = 45; 
    }


    level = 0;
    lifes = 3;
    
    // NewLevel raises level from 0 to 1 and loads faces, sequence and texts, so level and lifes
    // must be set before it.
    NewLevel();
    
    // Starting time is 10 s for the cube and 18 s for the polygon; it is set after NewLevel.
    time_left = 10;
    if (GameData.game_object == (int)SelectObject.ObjectType.polygon) time_left = 18;
    // Hole labels stay blank until state 2 fills them.
    InitHoleNumbers();
    UpdateNextInfoText(false);
    InitLifeTextures();

    if (Advertisement.isSupported) {
      Advertisement.allowPrecache = true;
      Advertisement.Initialize("YOUR_ADS_GAME_ID", false);
    }

    // show ads more frequent the more rounds the player played
    GameData.round++;

    // The ad is shown in rounds 3 and 5, in every round from 7 on, or whenever the last session
    // reached a level above 8.
    if (GameData.round == 3) show = true;
    if (GameData.round == 5) show = true;
    if (GameData.round >= 7) show = true;

    if (GameData.last_high_level > 8) show = true;
  }
#endregion

#region update
  /// <summary>
  /// Updates the gameplay.
  /// </summary>
  void UpdateGamePlay() {
    // SetPause also sets Time.timeScale to 0; this return additionally skips input and the timers.
    if (pause) return;

    touch_timer += Time.deltaTime;
    // When time_left is under 0, TimeOver either refills it to 9.9 or ends the game, after which
    // Update stops calling this method.
    time_left -= Time.deltaTime;

    // time to play over
    if (time_left < 0) TimeOver();
    // wee need to warn player that he will run out of time
    else if (time_left < 5) {
      // With the factor deltaTime * 3, about 5% of the gap closes per frame at 60 fps, so the
      // warning track fades in over roughly a second.
      warning_volume = Mathf.Lerp(warning_volume, 1, Time.deltaTime * 3);
    }
    else {
      warning_volume = Mathf.Lerp(warning_volume, 0, Time.deltaTime * 3);
    }
    SetMusicVolume();

    PrintTimeLeft();
    GotItInfo();
    UpdateFadenkreuz();
    // HandleInputSearchNumber, HandleInputShootToHole and ShootCube advance game_state themselves;
    // NewLevel sets it back to 0.
    switch (game_state) {
      // init new quad
      case 0:
        // Leaves one frame between NewLevel and the first input check.
        game_state++;
        break;
      // wait one frame so that level can init
      case 1:
        // Mode 0 walks the whole sequence; any other mode would advance after a single match.
        if (GameData.game_object == (int)SelectObject.ObjectType.cube) HandleInputSearchNumber(0, cube);
        else HandleInputSearchNumber(0, polygon);
        break;

      // update numbers in holes
      case 2:
        UpdateHoleNumbers();
        game_state++;
        break;

      // wait for user input to shove cube to some hole
      case 3:
        HandleInputShootToHole();
        break;
      // cube is going into hole
      case 4:
        ShootCube();
        break;
    }
    // Runs in every state, after the state handler has acted this frame.
    RotateCurrentObject();
  }
  /// <summary>
  /// Runs after Update has set camera_position; the factor deltaTime * 2 closes about 3% of the gap
  /// per frame at 60 fps.
  /// </summary>
  void LateUpdate() {
    transform.position = Vector3.Lerp(transform.position, camera_position, Time.deltaTime * 2);
  }

  // Update is called once per frame
  void Update() {
    // Pauses and shows the ad when one is ready; the callback runs Done, which clears show and
    // resumes. The return skips all input for this frame.
    if (show && Advertisement.isReady()) {
      SetPause();
      ShowOptions options = new ShowOptions();
      options.pause = true;
      options.resultCallback = result => {
        Done();
      };
      Advertisement.Show(null, options);
      return;
    }

    // Read before the gameplay code; the previous-frame fields are shifted only afterwards, so
    // during gameplay they still hold the two earlier frames.
    mouse_current_position = Input.mousePosition;

    HandleBackKey();
    if (game_over == false)
      UpdateGamePlay();


    mouse_previous_2frame_position = mouse_previous_frame_position;
    mouse_previous_frame_position = Input.mousePosition;
  }

#endregion

#region input
  /// <summary>
  /// Escape pauses during play. After game over it resets the time scale, saves the settings and
  /// loads the main menu.
  /// </summary>
  private void HandleBackKey() {
    if (Input.GetKeyDown("escape")) {
      if (game_over == false) SetPause();
      else {
        Time.timeScale = 1;
        GameData.SaveSettings();
        Application.LoadLevel("mainmenu");
      }
    }

  }

  /// <summary>
  /// A press starts a drag and, if no check is pending, a tap check. A release within 1 s at the
  /// same spot counts as a tap, which casts a ray through the screen centre. A matching face moves
  /// the sequence on, and once the sequence is complete the state moves to 2. A release after a
  /// drag starts a spin instead.
  /// </summary>
  private void HandleInputSearchNumber(int mode, GameObject search_object) {
    // drag
    if (Input.GetButtonDown("Fire1")) {
      hold = true;
      mouse_old_position = Input.mousePosition;
      mouse_last_position = Input.mousePosition;
      old_distance = 0;
      allow_rotate = false;
      hold_rotation = search_object.transform.rotation;

      if (!touching) {
        // init check to tap some area
        InitTouchDetect();
      }
    }

    if (touching) {
      if (Input.GetButtonUp("Fire1")) {
        DetectTouch();
      }
    }

    // A tap also clears allow_rotate and hold before the release block below runs, so the same
    // release cannot start a spin.
    if (touch_detected) {
      allow_rotate = false;
      hold = false;
      int num = GetAreaNumber();
      // num is -1 when the ray hits nothing. A face only counts when its value equals next_number.
      if (num > -1 && quad_number[num] == next_number) {
        if (mode == 0) {
          next_number_index++;

          // Example: with a sequence of 3, the index goes 1, 2, 3; at 3 the state moves to 2 and
          // next_number keeps the third value, which ShootCube then checks against the hole.
          if (next_number_index >= sequence_length) {
            game_state++;
            UpdateNextInfoText(true);
          }
          else {
            next_number = LevelData.GetSequenceValue(level, next_number_index);
            UpdateNextInfoText(false);
          }
        }
        else {
          game_state++;
        }

        // play "got it" image fronm player
        GotItInfoStart();

        // bonus time below hard mode
        if (GameData.game_difficulty < (int)SetupDifficulty.DifficultyType.hard) {
          // Applies to the difficulty values ordered below hard in SetupDifficulty.
          time_left += 3;
          additionalInfo.NewInfo("+3 sec");
        }
      }
    }

    // Only a pointer that ends more than 10 pixels from the press point sets a new spin; the woosh
    // plays after any drag.
    if (Input.GetButtonUp("Fire1")) {
      hold = false;
      if (allow_rotate == true) {
        float dist = Vector3.Distance(mouse_current_position, mouse_old_position);
        if (dist > 10)
          SetNewPrimaryRotation();

        // play woosh sound
        PlaySoundWoosh();
      }
    }

    // holding cube with mouse
    if (hold) CalculateHoldRotation();

    // Clears the tap so that it is handled only once.
    touch_detected = false;
  }

  /// <summary>
  /// Moves the camera far out and fades the crosshair. A flick must move more than 2 pixels on both
  /// screen axes; screen x maps to world x and screen y to world z.
  /// </summary>
  private void HandleInputShootToHole() {
    camera_position = position_far;
    fadenkreuz_alpha = 0;
    if (Input.GetButtonDown("Fire1")) {
      hold = true;
      mouse_old_position = Input.mousePosition;
    }

    if (Input.GetButtonUp("Fire1")) {
      hold = false;
      // Example: a drag of (+30, +40) gives (1, 0, 1), which sets state 4 and moves the object at
      // once.
      Vector3 d = Input.mousePosition - mouse_old_position;
      shoot_direction = Vector3.zero;
      if (d.x > 2.0f) shoot_direction += new Vector3(1, 0, 0);
      else if (d.x < -2.0f) shoot_direction += new Vector3(-1, 0, 0);

      if (d.y > 2.0f) shoot_direction += new Vector3(0, 0, 1);
      else if (d.y < -2.0f) shoot_direction += new Vector3(0, 0, -1);

      if (Mathf.Abs(shoot_direction.x) > 0 && Mathf.Abs(shoot_direction.z) > 0) {
        game_state++;
        ShootCube();
      }
    }
  }

  private void UpdateFadenkreuz() {
    Color col = fadenkreuz.color;
    // With the factor deltaTime alone, the fade takes several seconds.
    col.a = Mathf.Lerp(col.a, fadenkreuz_alpha, Time.deltaTime);
    fadenkreuz.color = col; 
  }
#endregion

#region info routines
  /// <summary>
  /// Gots it info start.
  /// </summary>
  private void GotItInfoStart() {
    // Restarts the flash at alpha 0.1 and scale 1, then plays the correct sound.
    got_info = true;
    Color col = TouchInfo.GetComponent<Renderer>().material.color;
    col.a = 0.1f;
    TouchInfo.GetComponent<Renderer>().material.color = col;
    gotit_alpha_to = 1.0f;
    TouchInfo.transform.localScale = new Vector3(1, 1, 1);

    // play sound
    PlayGood();
  }

  /// <summary>
  /// Gots it info.
  /// </summary>
  private void GotItInfo() {
    if (!got_info) return;

    Color col = TouchInfo.GetComponent<Renderer>().material.color;
    // The alpha climbs at the factor deltaTime * 10. Above 0.95 the target turns to 0, and values
    // under 0.1 snap to 0. The scale grows 2 units per second the whole time.
    col.a = Mathf.Lerp(col.a, gotit_alpha_to, Time.deltaTime * 10.0f);
    Vector3 v = TouchInfo.transform.localScale;
    v += new Vector3(2.0f, 2.0f, 2.0f) * Time.deltaTime;
    TouchInfo.transform.localScale = v;

    if (col.a > 0.95f) gotit_alpha_to = 0;
    if (col.a < 0.1f) col.a = 0;

    TouchInfo.GetComponent<Renderer>().material.color = col;
  }
#endregion

#region touch detection
  /// <summary>
  /// Inits the touch detect.
  /// </summary>
  private void InitTouchDetect() {
    // Stores the start time and position for DetectTouch.
    touch_timer = 0.0f;
    touch_xy = Input.mousePosition;
    touch_detected = false;
    touching = true;
  }

  /// <summary>
  /// Detects the touch.
  /// </summary>
  private void DetectTouch() {
    // A tap is a release within 1 s of the press.
    if (touch_timer < 1.0f) {
      // The Vector3 positions convert to Vector2, so z is dropped. Under 0.1 pixels means any
      // pixel of movement cancels the tap.
      if (Vector2.Distance(touch_xy, Input.mousePosition) < 0.1f) {
        touch_detected = true;
      }
    }

    touching = false;
  }
#endregion

#region rotations
  /// <summary>
  /// Sets the new primary rotation.
  /// </summary>
  private void SetNewPrimaryRotation() {
    // Turns the drag into a spin axis and a speed. cube_rot_steps is then 10, so the spin axis has
    // length 10 and any polygon snap below uses 10 degree steps.
    float cube_rot_steps = object_rotation_steps;

    Vector3 direcion = Input.mousePosition - mouse_old_position;
    // Angle from +x, from 0 to 180: under 45 spins about -z, over 135 about +z, and in between
    // about x, signed by the vertical drag. Exactly 45 or 135 gives no axis.
    float rot_direction = Vector3.Angle(direcion, new Vector3(1, 0, 0));
    float release_speed = Vector3.Distance(mouse_current_position, mouse_previous_2frame_position);
    cube_rot_steps = 10;

    // Spins only if the pointer moved more than 0.5 pixels over the last two frames. Example: a
    // 200 pixel drag to the right, still moving at release, gives angle 0, g_rotation (0, 0, -10)
    // and speed 20.
    if (release_speed > 0.5f) 
      speed = Vector3.Distance(mouse_current_position, mouse_old_position) * 0.1f;
    else
      speed = 0;

    Vector3 rot = Vector3.zero;
    if (rot_direction < 45) rot += new Vector3(0, 0, -cube_rot_steps);
    if (rot_direction > 135) rot += new Vector3(0, 0, cube_rot_steps);
    
    if (rot_direction > 45 && rot_direction < 135) {
      if (direcion.y > 0) rot += new Vector3(cube_rot_steps, 0, 0);
      else rot += new Vector3(-cube_rot_steps, 0, 0);
    }

    g_rotation = rot;
    rot = Vector3.zero;

    primary_rotation = Quaternion.Euler(rot) * primary_rotation;

    // Snaps each Euler angle of primary_rotation to the step above, for the polygon only.
    if (GameData.game_object == (int)SelectObject.ObjectType.polygon) {
      Vector3 e = primary_rotation.eulerAngles;
      primary_rotation = Quaternion.Euler(new Vector3( AlignToAngle(e.x, cube_rot_steps), AlignToAngle(e.y, cube_rot_steps), AlignToAngle(e.z, cube_rot_steps)));
    }
  }


  /// <summary>
  /// Transfer hold_rotation to axes.
  /// </summary>
  private void PrimaryRotationToAxes() {
    // Snaps the Euler angles of the held rotation to object_rotation_steps; RotateCurrentObject
    // calls it on every held frame.
    Vector3 e = hold_rotation.eulerAngles;
    primary_rotation = Quaternion.Euler(new Vector3( AlignToAngle(e.x, object_rotation_steps), AlignToAngle(e.y, object_rotation_steps), AlignToAngle(e.z, object_rotation_steps)));
  }

  /// <summary>
  /// Aligns to angle.
  /// </summary>
  /// <returns>The to angle.</returns>
  /// <param name="val">Value.</param>
  /// <param name="step">Step.</param>
  private float AlignToAngle(float val, float step) {
    // Returns the multiple of step whose half-step window [start - h, start + h) holds val.
    // Example with step 90: 130 falls in [45, 135) and gives 90.
    float h_step = step * 0.5f;
    float start = 0;

    // The loop checks 360/step multiples. eulerAngles lie in [0, 360), so values from 360 - h up
    // to 360 leave the loop and return 360, the same angle as 0; with step 90, 350 gives 360.
    for (int i = 0; i < (int)(360.0f / step); i++) {
      if (val >= start - h_step && val < (start + h_step)) {
        return start;
      }


      start += step;
    }

    return start;
  }

  /// <summary>
  /// Rotates the cube.
  /// </summary>
  private void RotateCube() {
    // While held, it copies hold_rotation directly; otherwise it slerps toward primary_rotation at
    // the factor deltaTime * 2.
    Quaternion rot = cube.transform.rotation;
    if (hold) {
      rot = hold_rotation;
    }
    else {
      rot = Quaternion.Slerp(rot, primary_rotation, Time.deltaTime * 2);
    }

    cube.transform.rotation = rot;

  }


  /// <summary>
  /// Rotates the current object.
  /// </summary>
  private void RotateCurrentObject() {
    // While held, the object follows hold_rotation, primary_rotation is snapped, and the spin
    // stops. After release the spin decays, starting, for example, at speed 20 from a long drag.
    Quaternion rot = current_object.transform.rotation;
    if (hold) {
      rot = hold_rotation;
      PrimaryRotationToAxes();
      speed = 0;
    }
    else {
      float acceleration = 1;
      // Speed above 10 slows by 100 per second, above 5 by 5 per second, otherwise by 1 per
      // second.
      if (speed > 10) acceleration = 100;
      else if (speed > 5) acceleration = 5;
      speed -= Time.deltaTime * acceleration;
      // Example: g_rotation (0, 0, -10), speed 5 and deltaTime 0.02 turn the object by -1 degree
      // about z this frame. The left-side multiply turns it about world axes.
      if (speed > 0.1f) {

        rot = Quaternion.Euler(g_rotation * speed * Time.deltaTime) * rot;
      }
      else speed = 0;
    }

    current_object.transform.rotation = rot;
  }

  /// <summary>
  /// Builds the drag rotation from the pointer's movement since the last step.
  /// </summary>
  private void CalculateHoldRotation() {
    Vector3 d = mouse_current_position - mouse_last_position;
    // Half a degree per pixel: vertical motion turns about x and horizontal motion about -z, so 20
    // pixels to the right is -10 degrees about z.
    Vector3 rot = new Vector3(d.y * 0.5f, 0, -d.x * 0.5f);
    hold_rotation = Quaternion.Euler(rot) * hold_rotation;


    float current_distance = Vector3.Distance(Input.mousePosition, mouse_old_position);
    // Set on every held frame, even without motion; a tap clears it again before the release is
    // handled.
    allow_rotate = true;

    mouse_last_position = mouse_current_position;
    old_distance = current_distance;
  }

  /// <summary>
  /// In flight, the object moves 20 units per second along shoot_direction and tumbles. Past 20 on
  /// x or z it is judged by quadrant, and a new level starts whether it hit or missed.
  /// </summary>
  void ShootCube() {
    float x = current_object.transform.position.x;
    float z = current_object.transform.position.z;

    // The direction is diagonal, so x and z grow together and either one crossing 20 ends the
    // flight.
    if (Mathf.Abs(x) > 20 || Mathf.Abs(z) > 20) {
      int index = 0;
      x = current_object.transform.position.x;
      z = current_object.transform.position.z;
      // The quadrants map to holes: (+, +) is 1, (-, -) is 2, (+, -) is 3, and anything else,
      // including (-, +), is 0. These indices match the ones UpdateHoleNumbers uses.
      if (x > 0 && z > 0) index = 1;
      if (x < 0 && z < 0) index = 2;
      if (x > 0 && z < 0) index = 3;

      // next_number is still the last sequence value; see HandleInputSearchNumber.
      if (LevelData.GetHoleValue(level, index) != next_number) {
        WrongHole();
      }
      else {
        CorrectHole();
      }

      // Runs after CorrectHole or WrongHole, so those still see the level just played.
      NewLevel();
    }
    else {
      // shoot cube in direction
      current_object.transform.position += shoot_direction * Time.deltaTime * 20;
      // Tumbles by (120, 110, 110) * 2 degrees per second, applied on top of the current rotation.
      primary_rotation = Quaternion.Euler(new Vector3(120.0f, 110.0f,  110.0f) * Time.deltaTime * 2) * current_object.transform.rotation;
      current_object.transform.rotation = primary_rotation;
    }
  }

#endregion

#region game play 
  /// <summary>
  /// Creates new level.
  /// </summary>
  void NewLevel() {
    // level is 1-based for all LevelData calls. Past the last level, the win screen shows and the
    // method returns before any other reset.
    level++;
    if (level > LevelData.GetNumLevels()) {
      GameOverWin();
      return;
    }
    guiLevelTxt.text = "Level " + level.ToString() + "/" + LevelData.GetNumLevels();

    // Resets the state machine, brings the camera near and shows the crosshair again.
    game_state = 0;
    camera_position = position_near;
    fadenkreuz_alpha = 1;
    if (GameData.game_object == (int)SelectObject.ObjectType.cube) {
      polygon.SetActive(false);
      cube.SetActive(true);
      cube.transform.position = Vector3.zero;
      // Each object starts at the origin in a fixed orientation, with primary_rotation matching
      // it.
      Quaternion rot = Quaternion.Euler(new Vector3(-90, -90, 0));
      primary_rotation = rot;
      cube.transform.rotation = rot; 

      // numbers
      next_number_index = 0;
      next_number = LevelData.GetSequenceValue(level, next_number_index);
      sequence_length = LevelData.GetSequenceLength(level);
      CubeAssignTextures();
    }
    else if (GameData.game_object == (int)SelectObject.ObjectType.polygon) {
      cube.SetActive(false);
      polygon.SetActive(true);
      polygon.transform.position = Vector3.zero;
      Quaternion rot = Quaternion.Euler(new Vector3(-90, 90, 0));
      primary_rotation = rot;
      polygon.transform.rotation = rot; 

      // numbers
      next_number_index = 0;
      next_number = LevelData.GetSequenceValue(level, next_number_index);
      sequence_length = LevelData.GetSequenceLength(level);
      PolygonAssignTextures();
    }

    UpdateNextInfoText(false);

    // Example: if GetNewNumbers returns 3, the notice shows every third level started.
    new_numbers++;
    if (new_numbers == LevelData.GetNewNumbers()) {
      additionalInfo.NumbersChanged();
      new_numbers = 0;
    }

    if (sequence_length != old_sequence_length) {
      additionalInfo.MoreQuads(sequence_length);
      old_sequence_length = sequence_length;
    }


    // Normal refills one life every 10 levels and hard every 5, never above 3; other difficulties
    // get no refill here.
    add_life += 1;
    if (GameData.game_difficulty == (int)SetupDifficulty.DifficultyType.normal && add_life >= 10) {
      add_life = 0;
      if (lifes < 3) lifes += 1;
    }

    if (GameData.game_difficulty == (int)SetupDifficulty.DifficultyType.hard && add_life >= 5) {
      add_life = 0;
      if (lifes < 3) lifes += 1;
    }

    UpdateLifeImages();
  }

  /// <summary>
  /// Updates the next info text.
  /// </summary>
  /// <param name="additional">If set to <c>true</c> additional.</param>
  private void UpdateNextInfoText(bool additional) {
    // Shows "Find N" during the search and "Shoot to N." once the sequence is complete.
    if (!additional) guiNextInfoTxt.text = "Find " + next_number.ToString();
    else guiNextInfoTxt.text = "Shoot to " + next_number.ToString() + ".";
  }


#endregion

#region cube
  /// <summary>
  /// Gets the area number.
  /// </summary>
  /// <returns>The area number.</returns>
  private int GetAreaNumber() {
    // Casts a ray from the main camera through the screen centre.
    RaycastHit hit;
    Ray ray = Camera.main.ScreenPointToRay(screen_middle);

    if (Physics.Raycast(ray, out hit)) {
      if (hit.collider != null) {
        // The hit collider's name must parse as an integer ("1" to "N"), or int.Parse throws. The
        // result is that number minus one, as an index into quad_number.
        return int.Parse(hit.collider.gameObject.name) - 1;
      }
    }

    return -1;
  }

  /// <summary>
  /// Fills quad_number with 6 field values and gives each material named "m1" to "m6" the texture
  /// "Textures/numbers/&lt;value&gt;", tinted white.
  /// </summary>
  private void CubeAssignTextures() {
    quad_number = new int[6];
    for (int i = 0; i < 6; i++) quad_number[i] = LevelData.GetFieldValue(level, i);

    for (int j = 1; j <= 6; j++) {
      string id = "m" + j.ToString();

      for (int i = 0; i < cube.GetComponent<Renderer>().materials.Length; i++) {
        // A prefix match, so each material name must be at least as long as the id, or Substring
        // throws.
        if (cube.GetComponent<Renderer>().materials[i].name.Substring(0, id.Length) == id) {
          int v = LevelData.GetFieldValue(level, j - 1);
          string texture_filename = "Textures/numbers/" + v.ToString();
          cube.GetComponent<Renderer>().materials[i].mainTexture = Resources.Load(texture_filename, typeof(Texture2D)) as Texture;
          cube.GetComponent<Renderer>().materials[i].color = Color.white;
        }
      }
    }
  }

  /// <summary>
  /// Same as CubeAssignTextures, with 18 faces.
  /// </summary>
  private void PolygonAssignTextures() {
    quad_number = new int[18];
    for (int i = 0; i < 18; i++) quad_number[i] = LevelData.GetFieldValue(level, i);

    for (int j = 1; j <= 18; j++) {
      string id = "m" + j.ToString();

      for (int i = 0; i < polygon.GetComponent<Renderer>().materials.Length; i++) {
        // The prefix "m1" also matches "m10" to "m18", but j rises, so passes 10 to 18 overwrite
        // those materials with their own values.
        if (polygon.GetComponent<Renderer>().materials[i].name.Substring(0, id.Length) == id) {
          int v = LevelData.GetFieldValue(level, j - 1);
          string texture_filename = "Textures/numbers/" + v.ToString();
          polygon.GetComponent<Renderer>().materials[i].mainTexture = Resources.Load(texture_filename, typeof(Texture2D)) as Texture;
          polygon.GetComponent<Renderer>().materials[i].color = Color.white;
        }
      }
    }
  }

  /// <summary>
  /// Caches each label's TextMesh and blanks its text.
  /// </summary>
  private void InitHoleNumbers() {
    holeNumber = new TextMesh[holeNumberObj.Length];

    for (int i = 0; i < holeNumberObj.Length; i++) {
      holeNumber[i] = holeNumberObj[i].GetComponent<TextMesh>();
      holeNumber[i].text = string.Empty;
    }

  }

  /// <summary>
  /// Writes "v." on each hole from LevelData for the current level. Index i is the same hole index
  /// ShootCube computes.
  /// </summary>
  private void UpdateHoleNumbers() {
    for (int i = 0; i < holeNumber.Length; i++) {
      int v = LevelData.GetHoleValue(level, i);
      holeNumber[i].text = v.ToString() + ".";
    }
  }

  private void PrintTimeLeft() {
    // Example: "Time left: 7.3s  Quads found: 2/4".
    guiTimeLeftTxt.text = "Time left: " + time_left.ToString("0.0") + "s  Quads found: " + next_number_index.ToString() + "/" + sequence_length.ToString();
  }

  #region life images
  /// <summary>
  /// Updates the life images.
  /// </summary>
  private void UpdateLifeImages() {
    // Fills from index 2 downward: one life shows lifeObj[2], three show all, and zero or fewer
    // hide all. lifeObj needs at least 3 entries.
    for (int i = 0; i < 3; i++) lifeObj[i].SetActive(false);

    if (lifes > 0) lifeObj[2].SetActive(true);
    if (lifes > 1) lifeObj[1].SetActive(true);
    if (lifes > 2) lifeObj[0].SetActive(true);
  }

  private void InitLifeTextures() {
    lifeTexture = new GUITexture[3];

    // Caches the textures for the three life icons and then shows the current lives.
    for (int i = 0; i < 3; i++)
      lifeTexture[i] = lifeObj[i].GetComponent<GUITexture>();

    UpdateLifeImages();
  }

  #endregion

  /// <summary>
  /// User shoot cube to hole that is not the cube he is looking for. -1 life
  /// </summary>
  private void WrongHole() {
    // play wrong sound
    PlayWrong();

    // Costs one life; reaching zero ends the game.
    lifes--;
    UpdateLifeImages();
    additionalInfo.NewInfo("Thats wrong!", Color.red);

    if (lifes < 1) GameOver();
  }

  /// <summary>
  /// User shot cube to correct hole
  /// </summary>
  private void CorrectHole() {
    // The bonus is 5 s for the cube and 9 s for the polygon.
    float sec = 5;
    if (GameData.game_object == (int)SelectObject.ObjectType.polygon) sec = 9;

    if (GameData.game_difficulty == (int)SetupDifficulty.DifficultyType.hard) { // hard mode
      // On hard the bonus scales with the sequence length instead; a cube sequence of 4 gives 12
      // s.
      if (GameData.game_object == (int)SelectObject.ObjectType.cube) sec = LevelData.GetSequenceLength(level) * 3;
      else sec = LevelData.GetSequenceLength(level) * 5;
    }

    // The hole bonus adds to whatever time is left; time_left is not capped.
    time_left += sec;
    additionalInfo.NewInfo("+" + sec.ToString() + " sec");
    additionalInfo.NewInfo("Great!");

    // play sound
    PlayGood();
  }

  /// <summary>
  /// The time is over. You lost 1 life. But we give you more time so that you can play on.
  /// </summary>
  void TimeOver() {
    // Costs a life. If any lives remain, the clock restarts just under 10 s; otherwise the game
    // ends. "time expired" shows in both cases.
    lifes--;
    UpdateLifeImages();
    if (lifes > 0) {
      time_left = 9.9f;
      additionalInfo.NewInfo("+10 sec");
    }
    else GameOver();
    additionalInfo.NewInfo("time expired", Color.red);
  }
#endregion

  #region Game Over
  /// <summary>
  /// last level played and no winner. display level highscore
  /// </summary>
  void GameOver() {
    // Stores the level for the ad rule in Start.
    GameData.last_high_level = level;

    game_over = true;
    GameOverMenu.SetActive(true);
    music_play.Stop();
    music_warning.Stop();
    music_game_over.Play();


    bool new_highscore = false;

    // One highscore is kept per difficulty and object, such as "HighscoreLevel_1_0".
    string highscore_key = "HighscoreLevel_" + GameData.game_difficulty.ToString() + "_" + GameData.game_object.ToString();

    string highscore_string = string.Empty;
    int	highscore_level = 0;

    // Beating the stored level saves it; otherwise the stored best is shown.
    if (PlayerPrefs.HasKey(highscore_key)) {
      highscore_level = PlayerPrefs.GetInt(highscore_key);

      if (level > highscore_level) {
        new_highscore = true;
        PlayerPrefs.SetInt(highscore_key, level);
      }
      else {
        highscore_string = "HIGHEST LEVEL: " + highscore_level.ToString();
      }
    }
    else if (level > 1) {
      // With no stored key, only a level above 1 is saved; at level 1 the info text stays empty.
      new_highscore = true;
      PlayerPrefs.SetInt(highscore_key, level);
    }

    GUIText GOLevelInfo = gameover_levelinfo.GetComponent<GUIText>();

    if (new_highscore) {
      Color col = new Color(0, 0, 255);
      GUIText GOSuccessInfo = gameover_success.GetComponent<GUIText>();
      GOSuccessInfo.color = col;
      GOSuccessInfo.text = "YOU REACHED A NEW LEVEL!";
      GOLevelInfo.color = col;
      GOLevelInfo.text = "YOU REACHED LEVEL " + level.ToString();
    }
    else {
      // highscore_string holds the stored best, or is empty if nothing was stored.
      GOLevelInfo.text = highscore_string;
    }

  }

  /// <summary>
  /// if player won all levels
  /// </summary>
  void GameOverWin() {
    // Ends play on the win screen.
    game_over = true;
    GameOverWinMenu.SetActive(true);

    string highscore_key = "HighscoreLevel_" + GameData.game_difficulty.ToString() + "_" + GameData.game_object.ToString();
    // NewLevel has already raised level past the last level, so the value saved is GetNumLevels()
    // + 1.
    PlayerPrefs.SetInt(highscore_key, level);
  }
#endregion

  #region pause
  /// <summary>
  /// Called when the ad has finished.
  /// </summary>
  void Done() {
    // Ad callback: clears the flag so Update stops showing the ad, then resumes.
    show = false;
    ResumeGame();
  }

  /// <summary>
  /// Sets the pause.
  /// </summary>
  void SetPause() {
    // Does nothing after game over.
    if (game_over) return;

    // Pausing also records the level for the ad rule.
    GameData.last_high_level = level;

    pause = true;
    // A time scale of 0 makes deltaTime 0, which freezes every timer and lerp.
    Time.timeScale = 0;
    music_play.Stop();
    music_warning.Stop();

    MenuPause.SetActive(true);
  }

  /// <summary>
  /// Resumes the game.
  /// </summary>
  void ResumeGame() {
    pause = false;
    MenuPause.SetActive(false);
    Time.timeScale = 1;
    // Play restarts both tracks together, keeping them aligned for the crossfade.
    music_play.Play();
    music_warning.Play();
  }

  /// <summary>
  /// Sliders the set fx volume.
  /// </summary>
  /// <param name="volume">Volume.</param>
  void SliderSetFXVolume(float volume) {
    // Stores the volume and saves it to PlayerPrefs under "FXVolume".
    GameData.volume_fx = volume;
    PlayerPrefs.SetFloat("FXVolume", volume);

    SetFXVolume();
  }

  /// <summary>
  /// Sets the fx volume.
  /// </summary>
  void SetFXVolume() {
    float vol = GameData.volume_fx;
    sound_whoosh.volume = vol;
    sound_correct_hole.volume = vol;
    sound_wrong_hole.volume = vol;
  }

  /// <summary>
  /// Sliders the set music volume.
  /// </summary>
  /// <param name="volume">Volume.</param>
  void SliderSetMusicVolume(float volume) {
    GameData.volume_music = volume;
    PlayerPrefs.SetFloat("MusicVolume", volume);

    SetMusicVolume();
  }

  /// <summary>
  /// Sets the music volume.
  /// </summary>
  void SetMusicVolume() {
    // Example: music volume 1 and warning_volume 0.25 give the play track 0.6, the warning track
    // 0.2 and the game-over track 0.8.
    music_play.volume = 0.8f * GameData.volume_music * (1 - warning_volume);
    music_warning.volume = 0.8f * GameData.volume_music * warning_volume;
    music_game_over.volume = 0.8f * GameData.volume_music;
  }
   

  /// <summary>
  /// Sets the muted icon.
  /// </summary>
  void SetMutedIcon() {
    // Can switch mute on when both volumes are under 0.1 but never switches it off; the icon
    // follows GameData.mute.
    if (GameData.volume_fx < 0.1f && GameData.volume_music < 0.1f) GameData.mute = true;
    MutedIcon.SetActive(GameData.mute);
  }

  /// <summary>
  /// Mutes all sounds.
  /// </summary>
  void Mute() {
    // Sets the mute flag on all six sources; their volumes stay as they were.
    GameData.mute = true;

    music_play.mute = true;
    music_warning.mute = true;
    music_game_over.mute = true;
    sound_whoosh.mute = true;
    sound_correct_hole.mute = true;
    sound_wrong_hole.mute = true;

    SetMutedIcon();
  }

  void UnMute() {
    // If both volumes are near zero, both go back to 0.8 so unmuting can be heard.
    if (GameData.volume_fx < 0.1f && GameData.volume_music < 0.1f) {
      GameData.volume_fx = 0.8f;    
      GameData.volume_music = 0.8f;
      // Keeps the sliders equal to GameData so OnGUI does not read this as a slider move.
      bar_fx_volume = GameData.volume_fx;
      bar_music_volume = GameData.volume_music;
    }
    SetFXVolume();
    SetMusicVolume();

    GameData.mute = false;

    music_play.mute = false;
    music_warning.mute = false;
    music_game_over.mute = false;
    sound_whoosh.mute = false;
    sound_correct_hole.mute = false;
    sound_wrong_hole.mute = false;

    SetMutedIcon();
  }

  /// <summary>
  /// Draws the volume sliders of the pause menu.
  /// </summary>
  void OnGUI() {

    // Draws only while the pause menu is active. Both sliders sit right of the screen centre,
    // scaled by zoomfactor.
    if (MenuPause.activeSelf) {
      int midleX = Screen.width / 2;
      int midleY = Screen.height / 2;

      // Heights are truncated to int: with zoomfactor 2.7, 12 * 2.7 = 32.4 becomes 32 pixels.
      guiskin.horizontalSlider.fixedHeight = (int)(12 * zoomfactor);
      guiskin.horizontalSliderThumb.fixedHeight = (int)(12 * zoomfactor);
      guiskin.horizontalSliderThumb.fixedWidth = (int)(12 * zoomfactor);
      GUI.skin = guiskin;
      

      // The FX slider sits 26 units below the centre and the music slider 117; both return values
      // from 0 to 1.
      bar_fx_volume = GUI.HorizontalSlider(new Rect(midleX + (25 * zoomfactor), midleY + (26 * zoomfactor), 190 * zoomfactor, 20 * zoomfactor), bar_fx_volume, 0.0F, 1.0F);

      bar_music_volume = GUI.HorizontalSlider(new Rect(midleX + (25 * zoomfactor), midleY + (117 * zoomfactor), 190 * zoomfactor, 20 * zoomfactor), bar_music_volume, 0.0F, 1.0F);

      // Any slider movement clears mute and writes the value back to GameData; unless both
      // volumes stay under 0.1, the sounds are unmuted too. Saving to PlayerPrefs happens in other
      // calls.
      if (GameData.volume_fx != bar_fx_volume) {
        GameData.mute = false;
        GameData.volume_fx = bar_fx_volume;
        SetFXVolume();
        SetMutedIcon();
        if (!GameData.mute) UnMute();
      }

      if (GameData.volume_music != bar_music_volume) {
        GameData.mute = false;
        GameData.volume_music = bar_music_volume;
        SetMusicVolume();
        SetMutedIcon();
        if (!GameData.mute) UnMute();
      }
    }
  }

  /// <summary>
  /// Woosh sound, currently silent.
  /// SOUND ONLY
  /// </summary>
  void PlaySoundWoosh() {
  }
  /// <summary>
  /// Plays the sound good.
  /// SOUND ONLY
  /// </summary>
  void PlayGood() {
    // Plays at the FX volume, unless muted.
    sound_correct_hole.Play();
  }

  /// <summary>
  /// Plays the wrong sound.
  /// SOUND ONLY
  /// </summary>
  void PlayWrong() {
    // Plays at the FX volume, unless muted.
    sound_wrong_hole.Play();
  }
#endregion
}
