/*
 * Moves a player around a tree trunk and settles what happens on each trigger contact. Each
 * unpaused frame, Update reads horizontal input and smooths it with GetAverageControlDirection.
 * MovePlayer then adds gravity to the vertical velocity and turns the stored angle into x/z on a
 * fixed-radius circle. OnTriggerEnter picks one outcome per contact: a bounce, an enemy hit, or a
 * pickup that feeds the level controller or starts a timed mode. Special modes are entered by name
 * through EnterSpecialMode and expire in Update against a start time. Magnet mode can be held by
 * two sources at once, so its collider survives until both release it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class _playerControl_Script : MonoBehaviour
{
	/// <summary>
	/// Sets tuning defaults. Public fields such as the volumes may be replaced by values serialized
	/// on the component; private ones keep these numbers.
	/// </summary>
	public _playerControl_Script()
	{
		// With gravity 45, a jump speed of 30 peaks after 30/45 ≈ 0.67 s at a height of 30²/(2·45)
		// = 10 units.
		this.jumpStrength = 30f;
		this.playerGravity = 45f;
		// Degrees per second at a control value of 1, so full input sweeps 100° around the tree
		// each second.
		this.playerMoveSpeed = 100f;
		this.controlDirectionCharge = 1;
		this.mobileMoveMax = 2.75f;
		// Tilt scale: a device tilt of x = 0.5 becomes a control value of 1.75.
		this.mobileMoveMultiplier = 3.5f;
		this.playerMoveDirection = Vector3.zero;
		this.lastHitPosition = Vector3.zero;
		this.shieldTimeLength = 3f;
		this.shieldFlySpeed = 35f;
		this.invincibleTimeLength = 30f;
		// Fifty nuts give the base mode length. The multiple of 2 caps the count at 100 nuts, i.e.
		// twice the base length.
		this.numberOfNutsForFullSpecialModeLength = 50f;
		this.maxMultipleForSpecialModeLength = 2f;
		this.minimumSpecialModeLengthNuts = 12f;
		this.fireballVolume = 1f;
		this.lightningVolume = 1f;
		this.invincibleVolume = 1f;
		this.safeModeLength = 2f;
		// Window in seconds over which GetAverageControlDirection averages input samples.
		this.updateInterval = 0.05f;
	}

	public virtual void Awake()
	{
		// The saved "character" index picks both the prefab and its position offset, so the two
		// arrays must line up and hold that index. The spawned model is parented so it moves with
		// this object.
		GameObject character = Instantiate(this.characters[PlayerPrefs.GetInt("character")], transform.position + this.playerCenterOffset[PlayerPrefs.GetInt("character")], transform.rotation) as GameObject;
		character.transform.parent = transform;
		this.isPlayerAnimator = false;
		// Keeps the last Animator found. The flag selects which animation API every later Play or
		// CrossFade call uses.
		foreach (Animator animator in GetComponentsInChildren(typeof(Animator)))
		{
			this.playerAnimator = animator;
			this.playerAnimation = null;
			this.isPlayerAnimator = true;
		}
		// Falls back to a legacy Animation component only when no Animator was found.
		if (!this.isPlayerAnimator)
		{
			foreach (Animation animation in GetComponentsInChildren(typeof(Animation)))
			{
				this.playerAnimation = animation;
				this.playerAnimator = null;
				this.isPlayerAnimator = false;
			}
		}
		this.playerTransform = transform;
		this.playerRigidbody = GetComponent<Rigidbody>();
		// Kinematic because MovePlayer writes the position directly, so physics never pushes the
		// player. The Rigidbody still lets the trigger callbacks fire.
		this.playerRigidbody.isKinematic = true;
		this.playerHipTransform = GameObject.FindWithTag("PlayerHip").transform;
		// The last renderer found is the one blinked during safe mode.
		foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer)))
		{
			this.playerRenderer = renderer;
		}
		// Scene objects are looked up by exact name and tag, so renaming them in the scene breaks
		// these lookups.
		this.levelControlScript = (_levelControl_Script)GameObject.Find("__LevelControl").GetComponent("_levelControl_Script");
		this.progressBarControllerScript = GameObject.Find("ProgressBarController").GetComponent<ProgressBarController>();
		this.treeSectionRadius = this.levelControlScript.GetTreeSectionRadius();
		this.powerUpButtonControlScript = (powerupButton_Behavior)GameObject.Find("Powerup_Button").GetComponent("powerupButton_Behavior");
		this.mainCameraObj = GameObject.FindWithTag("MainCamera");
		this.mainCamera = this.mainCameraObj.GetComponent<Camera>();
		this.mainCameraTransform = this.mainCameraObj.transform;
		this.lastHitPosition = this.levelControlScript.GetFirstBranchPosition();
		this.playerDistanceFromTree = this.levelControlScript.GetPlayerDistanceFromTree();
		this.isColliding = false;
		// Starts the run with upward velocity and the jump_up animation.
		this.Jump();
		this.playerAngle = 0f;
		playerTransform.rotation = Quaternion.Euler(0f, playerAngle + 90f, 0f);
		this.playerMoveDirection = playerTransform.position;
		this.specialModeStartTime = 0f;
		// An empty name takes EnterSpecialMode's default branch: NORMAL mode, effects hidden,
		// audio stopped, music started.
		this.EnterSpecialMode(string.Empty);
		this.SetShieldMode(false);
		this.isDieMode = false;
		// The info popup is shown only until a special-mode nut has been collected once; the flag
		// is persisted through PlayerPrefs.
		if (PlayerPrefs.GetInt("CollectedPowerupBefore") == 1)
		{
			this.needToPopupPowerupInfo = false;
		}
		else
		{
			this.needToPopupPowerupInfo = true;
		}
		// Stack of nut objects being pulled toward the player while magnet mode is on.
		this.nutsMagneticPulled = new Array();
	}

	public virtual void Update()
	{
		// A zero time scale (pause) freezes movement, input and mode timers.
		if (Time.timeScale > 0f)
		{
			// Switches to the falling animation once upward speed drops below 10. With defaults
			// that is (30−10)/45 ≈ 0.44 s after a jump. isJumpingDown keeps the crossfade from
			// restarting every frame.
			if (this.isJumping && !this.isJumpingDown && this.playerYVelocity < 10f)
			{
				if (this.isPlayerAnimator)
				{
					playerAnimator.CrossFade("jump_down", 0.25f);
				}
				else
				{
					playerAnimation.CrossFade("jump_down");
				}
				this.isJumpingDown = true;
			}
			// Shield flight ignores the velocity that MovePlayer keeps lowering. Ending a shield
			// therefore calls Jump to replace that large negative speed with a fresh upward one.
			if (this.specialMode == specialStates.BLUESHIELD || this.specialMode == specialStates.REDSHIELD)
			{
				if (Time.time - this.specialModeStartTime > this.actualSpecialModeTimeLength)
				{
					this.EnterSpecialMode(string.Empty);
					levelControlScript.EndSpecialMode();
					this.Jump();
				}
			}
			else if (this.specialMode == specialStates.INVINCIBLE)
			{
				// Invincible mode uses normal gravity movement, so ending it needs no jump.
				if (Time.time - this.specialModeStartTime > this.actualSpecialModeTimeLength)
				{
					this.EnterSpecialMode(string.Empty);
				}
			}
			if (this.isSafeMode)
			{
				// Hides the model for one third of each 0.3 s cycle. At t = 1.25, 12.5 % 3 = 0.5,
				// so it is hidden; at t = 1.35, 13.5 % 3 = 1.5, so it is shown.
				if (Time.time * 10.0 % 3.0 < 1.0)
				{
					this.playerRenderer.enabled = false;
				}
				else
				{
					this.playerRenderer.enabled = true;
				}
				if (Time.time > this.safeModeStartTime + this.safeModeLength)
				{
					this.isSafeMode = false;
					// Re-enabled here so safe mode can't end on a hidden frame.
					this.playerRenderer.enabled = true;
				}
			}
			// The keyboard or joystick axis wins. Tilt is read only when that axis is exactly 0.
			// The sign is flipped so that pressing right lowers the angle.
			this.controlDirection = -Input.GetAxis("Horizontal");
			if (this.controlDirection == 0f)
			{
				this.controlDirection = -Input.acceleration.x;
				this.controlDirection *= this.mobileMoveMultiplier;
			}
			if (this.isDieMode)
			{
				// A dying player loses input but keeps falling under gravity.
				this.controlDirection = 0f;
			}
			this.MovePlayer(this.currentTheme, this.GetAverageControlDirection(this.controlDirection));
			this.MoveAttractedNuts();
			if (this.magnetModeCollider != null)
			{
				// Keeps the magnet collider centred on the player each frame.
				this.magnetModeCollider.transform.position = gameObject.transform.position;
			}
		}
	}

	/// <summary>
	/// Applies a 0.04 dead zone and shrinks the rest toward zero, so 0.5 becomes 0.46. Samples
	/// accumulate until the 0.05 s window has passed. The window's mean is then returned until the
	/// next window closes. Example: samples 0.46, 0.46 and 0.16 give 1.08 / 3 = 0.36.
	/// </summary>
	public virtual float GetAverageControlDirection(float curDirection)
	{
		if (Mathf.Abs(curDirection) <= 0.04f)
		{
			curDirection = 0f;
		}
		else
		{
			if (curDirection < 0f)
			{
				curDirection += 0.04f;
			}
			if (curDirection > 0f)
			{
				curDirection -= 0.04f;
			}
		}
		// Closes the window: the current sample is included, the mean is stored, and the sum and
		// count restart.
		if (Time.time > lastMoveStartTime + updateInterval)
		{
			this.framesCounter++;
			this.currentSum += curDirection;
			if (this.framesCounter > 0)
			{
				this.directionToReturn = this.currentSum / this.framesCounter;
			}
			else
			{
				this.directionToReturn = curDirection;
			}
			this.lastMoveStartTime = Time.time;
			this.framesCounter = 0;
			this.currentSum = 0f;
		}
		else
		{
			this.framesCounter++;
			this.currentSum += curDirection;
		}
		// Between window ends this is the previous window's mean, so the output changes at most
		// once per window.
		return this.directionToReturn;
	}

	/// <summary>
	/// Gravity lowers the vertical speed in every mode, shields included.
	/// </summary>
	public virtual void MovePlayer(Theme themeClass, float ctlDirection)
	{
		this.playerYVelocity -= this.playerGravity * Time.deltaTime;
		// At control 0.36, speed 100 and a 0.016 s frame, the angle moves by about 0.58°.
		this.playerAngle += ctlDirection * this.playerMoveSpeed * Time.deltaTime;
		// Wraps the angle back into 0–360; a single correction suffices while one frame moves less
		// than a full turn.
		if (this.playerAngle > 360f)
		{
			this.playerAngle -= 360f;
		}
		if (this.playerAngle < 0f)
		{
			this.playerAngle += 360f;
		}
		if (this.specialMode == specialStates.BLUESHIELD || this.specialMode == specialStates.REDSHIELD)
		{
			// Shield flight faces along the angle and climbs at a fixed 35 units per second,
			// ignoring vertical velocity.
			playerTransform.rotation = Quaternion.Euler(0f, playerAngle, 0f);
			this.playerMoveDirection.y = playerTransform.position.y + this.shieldFlySpeed * Time.deltaTime;
		}
		else
		{
			// Faces ±90° from the angle according to the travel direction. Zero input leaves the
			// last facing unchanged.
			if (ctlDirection > 0f)
			{
				playerTransform.rotation = Quaternion.Euler(0f, playerAngle - 90f, 0f);
			}
			else
			{
				if (ctlDirection < 0f)
				{
					playerTransform.rotation = Quaternion.Euler(0f, playerAngle + 90f, 0f);
				}
			}
			// Normal movement integrates the vertical velocity into height.
			this.playerMoveDirection.y = playerTransform.position.y + this.playerYVelocity * Time.deltaTime;
		}
		// Converts degrees to radians (Mathf.Deg2Rad is π/180) and places the player on a circle
		// around the tree. With a combined radius r and an angle of 90, x = r and z = 0. Only the
		// angle is stored, so the distance from the tree axis stays fixed.
		this.playerMoveDirection.x = (this.playerDistanceFromTree + this.treeSectionRadius) * Mathf.Sin(this.playerAngle * Mathf.Deg2Rad);
		this.playerMoveDirection.z = (this.playerDistanceFromTree + this.treeSectionRadius) * Mathf.Cos(this.playerAngle * Mathf.Deg2Rad);
		playerTransform.position = this.playerMoveDirection;
	}

	/// <summary>
	/// Resets the vertical speed rather than adding to it, so a bounce height doesn't depend on the
	/// falling speed.
	/// </summary>
	public virtual void Jump()
	{
		this.isJumping = true;
		this.isJumpingDown = false;
		this.playerYVelocity = this.jumpStrength;
		if (this.isPlayerAnimator)
		{
			playerAnimator.Play("jump_up");
		}
		else
		{
			playerAnimation.Play("jump_up");
		}
	}

	/// <summary>
	/// Trampolines pass 1.25 (speed 37.5, peak ≈ 15.6 units) and springs pass 1.5 (speed 45, peak
	/// 22.5 units) under gravity 45.
	/// </summary>
	public virtual void Jump(float jumpMultiplier)
	{
		this.isJumping = true;
		this.isJumpingDown = false;
		this.playerYVelocity = this.jumpStrength * jumpMultiplier;
		if (this.isPlayerAnimator)
		{
			playerAnimator.Play("jump_up");
		}
		else
		{
			playerAnimation.Play("jump_up");
		}
	}

	public virtual float GetPlayerAngle()
	{
		return this.playerAngle;
	}

	public virtual Vector3 GetLastHitPosition()
	{
		return this.lastHitPosition;
	}

	public virtual float GetYVelocity()
	{
		return this.playerYVelocity;
	}

	public virtual bool IsPlayerJumping()
	{
		return this.isJumping;
	}

	public virtual void SetThemeClass(Theme themeClass)
	{
		this.currentTheme = themeClass;
	}

	public virtual float GetSpecialModeStartTime()
	{
		return this.specialModeStartTime;
	}

	/// <summary>
	/// Scales mode length by the nut count, capped at 100 nuts, times the level controller's
	/// powerup multiplier. With a multiplier of 1, 30 nuts give 0.6, which is 1.8 s of shield; 150
	/// nuts cap at 2, which is 6 s. Zero nuts give 0, so the mode ends on the next frame.
	/// </summary>
	public virtual float FindSpecialModeNutMultiplier(float nutNumber)
	{
		if (nutNumber > this.maxMultipleForSpecialModeLength * this.numberOfNutsForFullSpecialModeLength)
		{
			nutNumber = this.maxMultipleForSpecialModeLength * this.numberOfNutsForFullSpecialModeLength;
		}
		return nutNumber / this.numberOfNutsForFullSpecialModeLength * this.levelControlScript.GetPowerupMultiplier();
	}

	/// <summary>
	/// Dispatches on the name string. Any name other than the four matched falls to the default
	/// reset. Each timed mode stamps the start time, computes its length from the current nut count
	/// and rebuilds the progress bar if one already exists.
	/// </summary>
	public virtual void EnterSpecialMode(string modeName)
	{
		if (modeName == "BLUESHIELD")
		{
			Instantiate(this.fadeFromWhiteGUI_Half_Sec, Vector3.zero, Quaternion.identity);
			this.specialMode = specialStates.BLUESHIELD;
			this.fireballShieldObject.SetActive(true);
			this.fireballShieldObject.GetComponent<Renderer>().material = this.blueShieldMaterial;
			this.billboardObject.SetActive(true);
			this.billboardObject.GetComponent<Renderer>().material = this.blueBillboardMaterial;
			this.blueParticleEmitterScript.EmitParticles(true);
			this.redParticleEmitterScript.EmitParticles(false);
			this.invincibleParticleEmitterScript.EmitParticles(false);
			// Clearing the jump flags stops Update from crossfading to jump_down during flight.
			this.isJumping = this.isJumpingDown = false;
			this.specialModeStartTime = Time.time;
			if (this.isPlayerAnimator)
			{
				playerAnimator.Play("shield_fly");
			}
			else
			{
				playerAnimation.Play("shield_fly");
			}
			this.sfxAudioSource.clip = this.fireballAudioClip;
			this.sfxAudioSource.volume = this.fireballVolume;
			this.sfxAudioSource.Play();
			// Stops the invincible loop in case a shield replaces invincible mode.
			this.invincibleAudioSource.Stop();
			// The blue shield drops the magnet hold taken by the red shield; any item magnet keeps
			// its collider.
			this.ExitMagnetMode(true);
			this.levelControlScript.PlayMusic();
			this.actualSpecialModeTimeLength = this.FindSpecialModeNutMultiplier(this.levelControlScript.GetNumNuts()) * this.shieldTimeLength;
			// The announced length is rounded, so 1.8 s shows as "2 sec".
			this.levelControlScript.AnnouncePowerupLength(Mathf.RoundToInt(this.actualSpecialModeTimeLength) + " sec\nPower-up!");
			if (this.specialProgressBar != null)
			{
				this.specialProgressBar = this.progressBarControllerScript.DestroyAndCreateProgressBar(this.specialProgressBar, Color.blue, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconBlueFire);
			}
			else
			{
				this.specialProgressBar = this.progressBarControllerScript.CreateProgressBar(Color.blue, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconBlueFire);
			}
		}
		else
		{
			if (modeName == "REDSHIELD")
			{
				Instantiate(this.fadeFromWhiteGUI_Half_Sec, Vector3.zero, Quaternion.identity);
				this.specialMode = specialStates.REDSHIELD;
				this.fireballShieldObject.SetActive(true);
				this.fireballShieldObject.GetComponent<Renderer>().material = this.redShieldMaterial;
				this.billboardObject.SetActive(true);
				this.billboardObject.GetComponent<Renderer>().material = this.redBillboardMaterial;
				this.blueParticleEmitterScript.EmitParticles(false);
				this.redParticleEmitterScript.EmitParticles(true);
				this.invincibleParticleEmitterScript.EmitParticles(false);
				this.isJumping = this.isJumpingDown = false;
				this.specialModeStartTime = Time.time;
				if (this.isPlayerAnimator)
				{
					playerAnimator.Play("shield_fly");
				}
				else
				{
					playerAnimation.Play("shield_fly");
				}
				this.sfxAudioSource.clip = this.fireballAudioClip;
				this.sfxAudioSource.volume = this.fireballVolume;
				this.sfxAudioSource.Play();
				this.invincibleAudioSource.Stop();
				this.levelControlScript.PlayMusic();
				this.actualSpecialModeTimeLength = this.FindSpecialModeNutMultiplier(this.levelControlScript.GetNumNuts()) * this.shieldTimeLength;
				this.levelControlScript.AnnouncePowerupLength(Mathf.RoundToInt(this.actualSpecialModeTimeLength) + " sec\nPower-up!");
				if (this.specialProgressBar != null)
				{
					this.specialProgressBar = this.progressBarControllerScript.DestroyAndCreateProgressBar(this.specialProgressBar, Color.red, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconRedFire);
				}
				else
				{
					this.specialProgressBar = this.progressBarControllerScript.CreateProgressBar(Color.red, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconRedFire);
				}
				// Only the red shield also pulls nuts, by taking the fireball hold on magnet mode.
				this.EnterMagnetMode(true);
			}
			else
			{
				if (modeName == "INVINCIBLE")
				{
					Instantiate(this.fadeFromWhiteGUI_Half_Sec, Vector3.zero, Quaternion.identity);
					this.specialMode = specialStates.INVINCIBLE;
					this.fireballShieldObject.SetActive(false);
					this.billboardObject.SetActive(false);
					this.blueParticleEmitterScript.EmitParticles(false);
					this.redParticleEmitterScript.EmitParticles(false);
					this.invincibleParticleEmitterScript.EmitParticles(true);
					this.specialModeStartTime = Time.time;
					this.invincibleAudioSource.clip = this.invincibleAudioClip;
					this.invincibleAudioSource.volume = this.invincibleVolume;
					// The invincible clip loops from its start on a separate source, and level
					// music is silenced for the duration.
					this.invincibleAudioSource.loop = true;
					this.sfxAudioSource.Stop();
					this.invincibleAudioSource.time = 0.0f;
					this.invincibleAudioSource.Play();
					this.ExitMagnetMode(true);
					this.levelControlScript.KillMusic();
					// Uses the 30 s base length, so 25 nuts at a multiplier of 1 give 15 s.
					this.actualSpecialModeTimeLength = this.FindSpecialModeNutMultiplier(this.levelControlScript.GetNumNuts()) * this.invincibleTimeLength;
					this.levelControlScript.AnnouncePowerupLength(Mathf.RoundToInt(this.actualSpecialModeTimeLength) + " sec\nPower-up!");
					if (this.specialProgressBar != null)
					{
						this.specialProgressBar = this.progressBarControllerScript.DestroyAndCreateProgressBar(this.specialProgressBar, Color.white, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconInvincible);
					}
					else
					{
						this.specialProgressBar = this.progressBarControllerScript.CreateProgressBar(Color.white, true, this.actualSpecialModeTimeLength, gameObject, string.Empty, this.iconInvincible);
					}
				}
				else
				{
					// Lightning fires once through the level controller and leaves the player in
					// NORMAL mode. It removes the progress bar instead of timing anything.
					if (modeName == "LIGHTNING")
					{
						this.specialMode = specialStates.NORMAL;
						this.levelControlScript.DoLightningSpecial();
						this.fireballShieldObject.SetActive(false);
						this.billboardObject.SetActive(false);
						this.blueParticleEmitterScript.EmitParticles(false);
						this.redParticleEmitterScript.EmitParticles(false);
						this.invincibleParticleEmitterScript.EmitParticles(false);
						this.ExitMagnetMode(true);
						playerTransform.rotation = Quaternion.Euler(0f, playerAngle + 90f, 0f);
						this.sfxAudioSource.clip = this.lightningAudioClip;
						this.sfxAudioSource.volume = this.lightningVolume;
						this.sfxAudioSource.Play();
						this.invincibleAudioSource.Stop();
						this.levelControlScript.PlayMusic();
						if (this.specialProgressBar != null)
						{
							this.progressBarControllerScript.DestroyProgressBar(this.specialProgressBar);
						}
					}
					else
					{
						this.specialMode = specialStates.NORMAL;
						this.fireballShieldObject.SetActive(false);
						this.billboardObject.SetActive(false);
						this.blueParticleEmitterScript.EmitParticles(false);
						this.redParticleEmitterScript.EmitParticles(false);
						this.invincibleParticleEmitterScript.EmitParticles(false);
						this.ExitMagnetMode(true);
						playerTransform.rotation = Quaternion.Euler(0f, playerAngle + 90f, 0f);
						this.sfxAudioSource.Stop();
						this.invincibleAudioSource.Stop();
						this.levelControlScript.PlayMusic();
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the names EnterSpecialMode accepts for the three timed modes, and an empty string
	/// otherwise.
	/// </summary>
	public virtual string GetSpecialMode()
	{
		return this.specialMode != specialStates.BLUESHIELD ? this.specialMode != specialStates.REDSHIELD ? this.specialMode != specialStates.INVINCIBLE ? string.Empty : "INVINCIBLE" : "REDSHIELD" : "BLUESHIELD";
	}

	/// <summary>
	/// Returns the base shield length, not the nut-scaled length in actualSpecialModeTimeLength.
	/// </summary>
	public virtual float GetSpecialModeLength()
	{
		return this.shieldTimeLength;
	}

	/// <summary>
	/// Each call restarts the 2 s immunity window.
	/// </summary>
	public virtual void EnterSafeMode()
	{
		this.isSafeMode = true;
		this.safeModeStartTime = Time.time;
	}

	/// <summary>
	/// Die mode blocks input, bounces, enemy hits and nut pickups. It also drops both magnet holds
	/// and clears the attracted-nut list.
	/// </summary>
	public virtual void EnterDieMode()
	{
		this.levelControlScript.PlayerDies();
		this.isDieMode = true;
		this.isJumping = this.isJumpingDown = false;
		this.Exit2xMode();
		this.KillMagnetMode();
	}

	/// <summary>
	/// Tags are tested in order, and only the first matching branch runs per contact.
	/// </summary>
	public virtual void OnTriggerEnter(Collider hit)
	{
		this.isColliding = true;
		// Bounces only while falling, so rising through a branch passes straight through. Shield
		// flight and die mode also skip bounces.
		if (hit.transform.tag == "Branch" && this.playerYVelocity < 0f && this.specialMode != specialStates.BLUESHIELD && this.specialMode != specialStates.REDSHIELD && !this.isDieMode)
		{
			this.lastHitPosition = hit.transform.position;
			this.hitBranchScript = hit.gameObject.GetComponent<branchController_Script>();
			this.hitBranchScript.StartBobbing();
			this.levelControlScript.CreateLeafParticles(this.hitBranchScript.GetLeavesCenter());
			this.hitBranchItem = this.hitBranchScript.GetItem();
			// The branch's item string picks the bounce: "Trampoline" uses 1.25, "Spring" uses
			// 1.5, and anything else uses a plain jump.
			if (this.hitBranchItem == "Trampoline")
			{
				this.Jump(1.25f);
				this.levelControlScript.PlayBranchItemSound(this.hitBranchItem);
			}
			else
			{
				if (this.hitBranchItem == "Spring")
				{
					this.Jump(1.5f);
					this.levelControlScript.PlayBranchItemSound(this.hitBranchItem);
				}
				else
				{
					this.levelControlScript.PlayBranchItemSound(string.Empty);
					this.Jump();
				}
			}
		}
		else
		{
			if (hit.transform.tag == "Platform" && this.playerYVelocity < 0f && this.specialMode != specialStates.BLUESHIELD && this.specialMode != specialStates.REDSHIELD && !this.isDieMode)
			{
				this.lastHitPosition = hit.transform.position;
				// The bounce happens before the platform type is checked. Breaking, moving and
				// plain platforms differ only in their reaction and sound.
				this.Jump();
				if (hit.gameObject.GetComponent<breakingPlatform_Behavior>())
				{
					breakingPlatform_Behavior breakingPlatform = hit.gameObject.GetComponent<breakingPlatform_Behavior>();
					breakingPlatform.BreakPlatform();
					this.levelControlScript.PlayBranchItemSound("BreakingPlatform");
				}
				else
				{
					if (hit.gameObject.GetComponent<movingPlatformBehavior>())
					{
						this.levelControlScript.PlayBranchItemSound(string.Empty);
					}
					else
					{
						this.hitBranchScript = hit.gameObject.GetComponent<branchController_Script>();
						if (this.hitBranchScript)
						{
							this.hitBranchScript.StartBobbing();
						}
						this.levelControlScript.PlayBranchItemSound(string.Empty);
					}
				}
			}
			else
			{
				// Enemies are ignored during safe mode and die mode.
				if (hit.transform.tag == "Enemy" && !this.isSafeMode && !this.isDieMode)
				{
					// Any special mode destroys the enemy and counts the kill instead of hurting
					// the player.
					if (this.specialMode == specialStates.BLUESHIELD || this.specialMode == specialStates.REDSHIELD || this.specialMode == specialStates.INVINCIBLE)
					{
						this.levelControlScript.CreateSmokePuff(hit.gameObject.transform.position);
						this.levelControlScript.AddToKilledEnemies(1);
						Destroy(hit.gameObject);
					}
					else
					{
						// Damage falls through three layers. A shield is lost first, then nuts,
						// and with none of either the player dies. Each survivable hit starts safe
						// mode.
						if (this.shieldMode)
						{
							this.SetShieldMode(false);
							if (this.isPlayerAnimator)
							{
								playerAnimator.Play("hit_enemy");
							}
							else
							{
								playerAnimation.Play("hit_enemy");
							}
							this.levelControlScript.PlayLoseShieldSound();
							this.EnterSafeMode();
						}
						else
						{
							if (this.levelControlScript.GetNumNuts() > 0)
							{
								this.levelControlScript.LoseNuts(hit.transform.position);
								if (this.isPlayerAnimator)
								{
									playerAnimator.Play("hit_enemy");
								}
								else
								{
									playerAnimation.Play("hit_enemy");
								}
								this.EnterSafeMode();
							}
							else
							{
								if (this.isPlayerAnimator)
								{
									playerAnimator.Play("hit_enemy");
								}
								else
								{
									playerAnimation.Play("hit_enemy");
								}
								this.EnterDieMode();
							}
						}
					}
				}
				else
				{
					if (hit.transform.tag == "Nut" && !this.isDieMode)
					{
						// Counts 2 per nut during 2x mode. The percentage is announced after
						// adding, so 25 nuts at a multiplier of 1 show "50%".
						this.levelControlScript.AddNuts(1 * this.GetBonusMultiplier());
						this.levelControlScript.CreateSparkleParticles(hit.gameObject.transform.position);
						this.hitNutScript = (nutBehavior_Script)hit.gameObject.GetComponent("nutBehavior_Script");
						this.nutSpecialMode = this.hitNutScript.GetSpecialMode();
						this.levelControlScript.AnnouncePowerupLength(Mathf.RoundToInt(this.FindSpecialModeNutMultiplier(this.levelControlScript.GetNumNuts()) * 100f) + "%\nPower-up");
						// A nut carrying a mode name arms the power-up button with that name.
						if (this.nutSpecialMode != string.Empty)
						{
							this.powerUpButtonControlScript.SetMode(this.nutSpecialMode);
							if (this.needToPopupPowerupInfo)
							{
								this.levelControlScript.ShowPowerupInfo();
								PlayerPrefs.SetInt("CollectedPowerupBefore", 1);
								this.needToPopupPowerupInfo = false;
							}
						}
						Destroy(hit.gameObject);
					}
					else
					{
						if (hit.transform.tag == "Golden_Nut")
						{
							this.levelControlScript.CreateLargeSparkleParticles(hit.gameObject.transform.position);
							this.levelControlScript.AddOneGoldenNut();
							this.levelControlScript.CreateGoldenNut(hit.gameObject.transform.position.y);
							Destroy(hit.gameObject);
						}
						else
						{
							if (hit.transform.tag == "Game_Over_Trigger")
							{
								this.powerUpButtonControlScript.SetMode(string.Empty);
								this.levelControlScript.DoEndScreen();
								// Removes the player object after the end screen is requested.
								Destroy(gameObject);
							}
							else
							{
								if (hit.transform.tag == "LiteTreeTop")
								{
									// The coroutine runs on this component, then the player is
									// reset to normal mode.
									this.StartCoroutine(this.levelControlScript.DoLiteEndScreen());
									this.EnterSpecialMode(string.Empty);
								}
								else
								{
									if (hit.transform.tag == "2x")
									{
										this.levelControlScript.CreateSpecialSparkleParticles(hit.gameObject.transform.position);
										this.Enter2xMode();
										Destroy(hit.gameObject);
									}
									else
									{
										if (hit.transform.tag == "Magnet")
										{
											this.levelControlScript.CreateSpecialSparkleParticles(hit.gameObject.transform.position);
											this.EnterMagnetMode(false);
											Destroy(hit.gameObject);
										}
										else
										{
											if (hit.transform.tag == "Shield")
											{
												this.levelControlScript.CreateSpecialSparkleParticles(hit.gameObject.transform.position);
												this.SetShieldMode(true);
												Destroy(hit.gameObject);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void OnTriggerExit(Collider hit)
	{
		this.isColliding = false;
	}

	public virtual void OnTriggerStay(Collider hit)
	{
		this.isColliding = true;
	}

	public virtual void PlayerIsInvisible()
	{
		// Viewport y below 0 means the player is below the bottom of the camera view. That ends
		// the game just as the game-over trigger does.
		if (this.playerTransform != null && this.mainCameraTransform != null && this.mainCamera.WorldToViewportPoint(this.playerTransform.position).y < 0f)
		{
			this.powerUpButtonControlScript.SetMode(string.Empty);
			this.levelControlScript.DoEndScreen();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The first pickup creates a 20 s yellow bar, passing "Exit2xMode" and this object. Later
	/// pickups only reset the bar's start time, which extends the mode instead of stacking it.
	/// </summary>
	public virtual void Enter2xMode()
	{
		if (!this.isIn2xMode)
		{
			this.isIn2xMode = true;
			this.progressBar2x = this.progressBarControllerScript.CreateProgressBar(Color.yellow, true, 20f, gameObject, "Exit2xMode", this.icon2x);
		}
		else
		{
			this.progressBar2x.startTime = Time.time;
		}
	}

	public virtual void Exit2xMode()
	{
		this.isIn2xMode = false;
	}

	/// <summary>
	/// The multiplier used for nut pickups.
	/// </summary>
	public virtual int GetBonusMultiplier()
	{
		return !this.isIn2xMode ? 1 : 2;
	}

	/// <summary>
	/// The flag and both shield visuals always switch together.
	/// </summary>
	public virtual void SetShieldMode(bool shieldBool)
	{
		this.shieldMode = shieldBool;
		this.shieldObject.SetActive(this.shieldMode);
		this.shieldHalo.SetActive(this.shieldMode);
	}

	/// <summary>
	/// The two sources are tracked by separate flags but share one collider, which is created only
	/// if none exists. Only the item source gets a 20 s bar, and repeat pickups restart it; the
	/// fireball source lasts as long as the red shield.
	/// </summary>
	public virtual void EnterMagnetMode(bool isFromFireball)
	{
		if (isFromFireball)
		{
			this.magnetModeFromFireball = true;
			if (this.magnetModeCollider == null)
			{
				this.magnetModeCollider = Instantiate(this.magnetModeColliderPrefab, this.playerTransform.position, Quaternion.identity) as GameObject;
				this.magnetModeCollider.transform.position = gameObject.transform.position;
			}
		}
		else
		{
			if (!this.magnetModeFromItem)
			{
				this.magnetModeFromItem = true;
				if (this.magnetModeCollider == null)
				{
					this.magnetModeCollider = Instantiate(this.magnetModeColliderPrefab, this.playerTransform.position, Quaternion.identity) as GameObject;
					this.magnetModeCollider.transform.position = gameObject.transform.position;
				}
				this.magnetProgressBar = this.progressBarControllerScript.CreateProgressBar(Color.red, true, 20f, gameObject, "ExitMagnetModeFromItem", this.iconMagnet);
			}
			else
			{
				this.magnetProgressBar.startTime = Time.time;
			}
		}
	}

	public virtual void ExitMagnetModeFromItem()
	{
		this.ExitMagnetMode(false);
	}

	/// <summary>
	/// Releases one source and destroys the collider only if the other source is off. Example: with
	/// a red shield and an item magnet both active, ending the shield clears the fireball flag, and
	/// the collider stays for the item.
	/// </summary>
	public virtual void ExitMagnetMode(bool isFromFireball)
	{
		if (isFromFireball)
		{
			this.magnetModeFromFireball = false;
			if (!this.magnetModeFromItem)
			{
				Destroy(this.magnetModeCollider);
			}
		}
		else
		{
			this.magnetModeFromItem = false;
			if (!this.magnetModeFromFireball)
			{
				Destroy(this.magnetModeCollider);
			}
		}
	}

	/// <summary>
	/// Releases both sources, so the second call destroys the collider, then forgets all pulled
	/// nuts.
	/// </summary>
	public virtual void KillMagnetMode()
	{
		this.ExitMagnetMode(false);
		this.ExitMagnetMode(true);
		this.nutsMagneticPulled.Clear();
	}

	public virtual bool GetIsInMagneticMode()
	{
		return this.magnetModeFromItem || this.magnetModeFromFireball;
	}

	public virtual void AddNutToAttract(GameObject nutToAttract)
	{
		this.nutsMagneticPulled.Push(nutToAttract);
	}

	/// <summary>
	/// Each frame, every live nut covers pullRate·dt of its remaining gap to the hip. At 60 fps
	/// that is 10/60 ≈ 17%, so nuts ease in rather than move at constant speed. Destroyed nuts
	/// compare equal to null and are skipped; the stack is cleared only once none remain.
	/// </summary>
	public virtual void MoveAttractedNuts()
	{
		bool anyNutLeft = false;
		float pullRate = 10f;
		Vector3 hipPosition = this.playerHipTransform.position;
		// Entries are stored untyped in the UnityScript Array, so foreach casts them back to
		// GameObject.
		foreach (GameObject nut in this.nutsMagneticPulled)
		{
			if (nut != null)
			{
				nut.transform.position = nut.transform.position + (hipPosition - nut.transform.position) * pullRate * Time.deltaTime;
				anyNutLeft = true;
			}
		}
		if (!anyNutLeft)
		{
			this.nutsMagneticPulled.Clear();
		}
	}

	public GameObject fadeFromWhiteGUI_Half_Sec;

	private bool needToPopupPowerupInfo;

	public GameObject[] characters;

	private float jumpStrength;

	private bool isJumping;

	private bool isJumpingDown;

	private float playerGravity;

	private float playerMoveSpeed;

	private float controlDirection;

	private int controlDirectionCharge;

	private float mobileMoveMax;

	private float mobileMoveMultiplier;

	/// <summary>
	/// Vertical speed in units per second, positive upward.
	/// </summary>
	private float playerYVelocity;

	/// <summary>
	/// Degrees around the tree, kept between 0 and 360.
	/// </summary>
	private float playerAngle;

	private float playerDistanceFromTree;

	private bool isColliding;

	private Transform playerTransform;

	private Rigidbody playerRigidbody;

	/// <summary>
	/// Holds the next world position that MovePlayer assigns, not a direction.
	/// </summary>
	private Vector3 playerMoveDirection;

	private Renderer playerRenderer;

	private Animator playerAnimator;

	private Animation playerAnimation;

	private bool isPlayerAnimator;

	private Transform playerHipTransform;

	private Vector3 lastHitPosition;

	private RaycastHit hit;

	public LayerMask groundLayerMask;

	private Theme currentTheme;

	private _levelControl_Script levelControlScript;

	private GameObject mainCameraObj;

	private Camera mainCamera;

	private Transform mainCameraTransform;

	private float treeSectionRadius;

	private powerupButton_Behavior powerUpButtonControlScript;

	/// <summary>
	/// Current timed or normal mode; it selects the flight, collision and expiry behaviour.
	/// </summary>
	private specialStates specialMode;

	private float specialModeStartTime;

	private float shieldTimeLength;

	private float shieldFlySpeed;

	private float invincibleTimeLength;

	/// <summary>
	/// Nut-scaled duration in seconds of the current timed mode, compared against
	/// specialModeStartTime in Update.
	/// </summary>
	private float actualSpecialModeTimeLength;

	private float numberOfNutsForFullSpecialModeLength;

	private float maxMultipleForSpecialModeLength;

	private float minimumSpecialModeLengthNuts;

	public GameObject shieldObject;

	public GameObject shieldHalo;

	private bool shieldMode;

	public GameObject fireballShieldObject;

	public Material blueShieldMaterial;

	public Material redShieldMaterial;

	public GameObject billboardObject;

	public Material blueBillboardMaterial;

	public Material redBillboardMaterial;

	public particleChildrenActivatorScript blueParticleEmitterScript;

	public particleChildrenActivatorScript redParticleEmitterScript;

	public particleChildrenActivatorScript invincibleParticleEmitterScript;

	public AudioSource sfxAudioSource;

	public AudioSource invincibleAudioSource;

	public AudioClip fireballAudioClip;

	public AudioClip invincibleAudioClip;

	public AudioClip lightningAudioClip;

	public float fireballVolume;

	public float lightningVolume;

	public float invincibleVolume;

	/// <summary>
	/// While set, enemy contacts are ignored and the model blinks.
	/// </summary>
	private bool isSafeMode;

	private float safeModeStartTime;

	private float safeModeLength;

	private bool isDieMode;

	/// <summary>
	/// Indexed in step with characters to place the spawned model.
	/// </summary>
	public Vector3[] playerCenterOffset;

	private bool isInMagnetMode;

	public GameObject magnetModeColliderPrefab;

	private GameObject magnetModeCollider;

	/// <summary>
	/// UnityScript Array used as a stack. Its entries are untyped and may include nuts already
	/// destroyed.
	/// </summary>
	private Array nutsMagneticPulled;

	private ProgressBar magnetProgressBar;

	/// <summary>
	/// Kept so a repeat 2x pickup can reset its start time.
	/// </summary>
	private ProgressBar progressBar2x;

	private ProgressBarController progressBarControllerScript;

	public Texture iconBlueFire;

	public Texture iconRedFire;

	public Texture iconInvincible;

	public Texture icon2x;

	public Texture iconMagnet;

	public Texture iconShield;

	private ProgressBar specialProgressBar;

	/// <summary>
	/// Averaging state for GetAverageControlDirection: sample sum and count since the last window
	/// end.
	/// </summary>
	private float currentSum;

	private int framesCounter;

	private float lastMoveStartTime;

	private float updateInterval;

	/// <summary>
	/// Mean returned until the next averaging window closes.
	/// </summary>
	private float directionToReturn;

	private branchController_Script hitBranchScript;

	private string hitBranchItem;

	private nutBehavior_Script hitNutScript;

	private string nutSpecialMode;

	private bool isIn2xMode;

	/// <summary>
	/// Magnet hold taken by the red shield; the collider survives while either hold is set.
	/// </summary>
	private bool magnetModeFromFireball;

	private bool magnetModeFromItem;
}
