/*
 * Connects one Trooper view to the game-wide event bus. OnRegister subscribes to the view's own
 * events and to global trooper and gameplay events, and OnRemove removes every listener it added.
 * Fire, grenade and joystick-grenade orders reach the view only on the captain, which
 * teamModel.Captain identifies by comparing game objects. Move orders go straight to the captain,
 * while the other troopers spread out around the target after a short random delay. When the last
 * trooper dies, the mediator waits briefly, then either fails the level or opens the revive
 * countdown panel.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.CountDown;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Trooper
{
	public class TrooperMediator : EventMediator
	{
		[Inject]
		public Trooper view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }
		
		[Inject]
		public IConfigModel configModel { get; set; }

		[Inject] public IWalletModel walletModel { get; set; }

		/// <summary>
		/// _tempRotation, _coroutine and target hold state for InnerMove.
		/// </summary>
		private Vector3 _tempRotation;

		private Coroutine _coroutine;
		public TrooperSensor _trooperSensor;
		private Vector3 target;

		private float CaptainDistance;

		/// <summary>
		/// Set by the Failed event so that WaitForFail stops if the level has already failed.
		/// </summary>
		private bool _gameIsFail;

		public override void OnRegister()
		{
			view.dispatcher.AddListener(TrooperMediatorEvent.Dead, OnDead);
			view.dispatcher.AddListener(TrooperMediatorEvent.Damage, OnDamage);
			view.dispatcher.AddListener(TrooperMediatorEvent.ThrowGrenade, OnThrowGrenade);
			// The view's Revive event and the global Killed and Update events all re-run
			// UpdateTrooperSensor, because captaincy can change when troopers die or revive.
			view.dispatcher.AddListener(TrooperMediatorEvent.Revive, UpdateTrooperSensor);

			dispatcher.AddListener(TrooperEvent.Fire, OnFire);
			dispatcher.AddListener(TrooperEvent.Move, OnMove);
			dispatcher.AddListener(TrooperEvent.Killed, UpdateTrooperSensor);
			dispatcher.AddListener(TrooperEvent.Update, UpdateTrooperSensor);
			dispatcher.AddListener(TrooperEvent.Stop, OnStop);

			dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrow);
			dispatcher.AddListener(TrooperEvent.LayDown, OnLayDown);
			dispatcher.AddListener(TrooperEvent.JoystickFireStart, OnJoystickFireStart);
			dispatcher.AddListener(GamePlayEvent.ThrowGranadeStart, OnThrowGranadeStart);
			dispatcher.AddListener(GamePlayEvent.ThrowGranadeEnd, OnThrowGranadeEnd);
			dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
			dispatcher.AddListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			dispatcher.AddListener(GamePlayEvent.Failed, OnFail);
			dispatcher.AddListener(TrooperEvent.SpeedUp, OnSpeedUpSkill);
			dispatcher.AddListener(TrooperEvent.Invincible, OnInvincibleSkill);

			_trooperSensor = GetComponentInChildren<TrooperSensor>();
			// Runs once at registration so the captain icon and sensor state are right from the
			// start.
			UpdateTrooperSensor();
		}

		private void OnInvincibleSkill(IEvent payload)
		{
			view.InvincibleSkill((float)payload.data);
		}

		private void OnSpeedUpSkill(IEvent payload)
		{
			view.SpeedUpSkill((float)payload.data);
		}

		private void OnJoystickFireStart()
		{
			view.OnJoystickStartFire();
		}

		private void OnLayDown()
		{
			if (view == null)
			{
				return;
			}

			if (view.IsDead)
			{
				return;
			}

			view.LayDown();
		}

		private void OnThrowGrenade()
		{
			dispatcher.Dispatch(TrooperEvent.ThrowGrenade);
		}

		private void OnFail()
		{
			_gameIsFail = true;
		}

		private void OnStop()
		{
			view.Stop();
		}

		private void OnDamage()
		{
			dispatcher.Dispatch(AudioEvent.Play, "damage");
			// Sends the trooper key so listeners can tell which squad member changed health.
			dispatcher.Dispatch(TrooperEvent.Damaged, view.Key);
		}

		private void OnLevelCompleted()
		{
			if(view == null)
			{
				return;
			}
			
			if (view.IsDead)
			{
				return;
			}

			view.Greet();
		}

		private void OnShowHealth()
		{
			view.ShowHealth();
		}

		private void OnItemCollected(IEvent payload)
		{
			var collect = (CollectData)payload.data;

			// Only health pickups matter here. Every living and dead trooper receiving the event
			// heals by its full starting health.
			if (collect.Type != CollectibleType.Health) return;
				
			view.Heal();
			dispatcher.Dispatch(TrooperEvent.Damaged, view.Key);
		}

		private void UpdateTrooperSensor()
		{
			// A non-captain hides the icon and lets its sensor think on its own. The captain shows
			// the icon, disables the sensor's sphere collider and stops thinking.
			if (teamModel.Captain != gameObject)
			{
				GetComponentInChildren<CaptainIconView>().Hide();
				_trooperSensor.StartThink();
			}
			else
			{
				GetComponentInChildren<CaptainIconView>().Show();
				_trooperSensor.GetComponent<SphereCollider>().enabled = false;
				_trooperSensor.StopThink();
			}
		}

		private void OnDead()
		{
			_trooperSensor.OnDeadTrooper();
			// Updates the team count and the record before broadcasting Killed, so listeners see
			// the new state. The Killed broadcast also re-runs UpdateTrooperSensor on mediators
			// registered for it.
			gameModel.TeamCount--;
			view.Vo.IsDead = true;
			dispatcher.Dispatch(TrooperEvent.Killed, view.Key);

			if (!teamModel.IsAllDead)
			{
				return;
			}
			gameModel.FailType = FailType.TrooperDead;
			StartCoroutine(WaitForFail());
		}

		private IEnumerator WaitForFail()
		{
			// The 2-second delay lets a Failed event or level finish arrive first; either one
			// cancels the flow.
			yield return new WaitForSeconds(2f);
			
			if (_gameIsFail) yield break;
			if (gameModel.IsFinished) yield break;

			dispatcher.Dispatch(GamePlayEvent.TutorialFinished);

			// A positive NextReviveCost wins; otherwise the configured cost is used. For example,
			// NextReviveCost 0 with a config cost of 100 gives 100.
			var reviveCost = gameModel.NextReviveCost > 0 ? gameModel.NextReviveCost : configModel.GetReviveCost;
            
			// Fails at once only when the player lacks the coins and has already used a revive.
			// With no revive used, the countdown panel opens even if coins are short.
			if (!walletModel.HasEnough(new CurrencyVo(CurrencyType.Coin, reviveCost)) && gameModel.ReviveUsed)
			{
				dispatcher.Dispatch(GamePlayEvent.Failed);
				yield break;
			}

			dispatcher.Dispatch(ScreenEvent.OpenPanel, new CountDownPanelVo());
		}

		private void OnThrow(IEvent payload)
		{
			if (view.CheckJoystick()) return;
			if (view.IsDead) return;
			if (teamModel.Captain == gameObject)
			{
				view.Throw((Vector3)payload.data);
			}
		}

		private void OnThrowGranadeStart(IEvent payload)
		{
			if (view.IsDead) return;

			// The grenade count is checked before the captain test, so every living trooper's
			// mediator dispatches Ammunition when the count is 0.
			if (gameModel.GrenadeCount == 0)
			{
				dispatcher.Dispatch(GamePlayEvent.Ammunition);
				return;
			}
			if (teamModel.Captain == gameObject)
			{
				view.JK_Granader(true);
			}
		}

		private void OnThrowGranadeEnd(IEvent payload)
		{
			if (view.IsDead) return;

			if (teamModel.Captain == gameObject)
			{
				view.JK_Granader(false);
			}
		}

		private void OnMove(IEvent payload)
		{
			target = (Vector3)payload.data;

			if (view.IsDead)
			{
				return;
			}

			// Cancels any pending delayed move so that only the latest target applies.
			if (_coroutine != null)
			{
				StopCoroutine(_coroutine);
			}

			if (teamModel.Captain == gameObject)
			{
				view.Move(target);
			}
			else
			{
				_coroutine = StartCoroutine(InnerMove());
			}
		}

		private IEnumerator InnerMove()
		{
			// The random 0–0.05 s realtime delay staggers the followers' starts.
			yield return new WaitForSecondsRealtime(Random.Range(0, 0.05f));
			if (transform.parent.childCount > 1)
			{
				// Spreads followers in a ring around the target. The angle is 360 / childCount ×
				// siblingIndex with integer division: 4 children at index 2 give 90 × 2 = 180°, so
				// the offset points back along −forward, scaled by a random 2–5.5 units.
				_tempRotation = Quaternion.AngleAxis(360 / transform.parent.childCount * transform.GetSiblingIndex(),
					Vector3.up) * Vector3.forward;
				target += _tempRotation * Random.Range(2f, 5.5f);
			}
			view.Move(target);
		}

		private void OnFire(IEvent payload)
		{
			if (view.IsDead) return;
			if (teamModel.Captain == gameObject)
			{
				view.Fire((Transform)payload.data);
			}
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Dead, OnDead);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Damage, OnDamage);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.ThrowGrenade, OnThrowGrenade);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Revive, UpdateTrooperSensor);

			dispatcher.RemoveListener(TrooperEvent.LayDown, OnLayDown);
			dispatcher.RemoveListener(TrooperEvent.Fire, OnFire);
			dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
			dispatcher.RemoveListener(TrooperEvent.Killed, UpdateTrooperSensor);
			dispatcher.RemoveListener(TrooperEvent.Update, UpdateTrooperSensor);
			dispatcher.RemoveListener(TrooperEvent.Stop, OnStop);

			dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrow);
			dispatcher.RemoveListener(TrooperEvent.JoystickFireStart, OnJoystickFireStart);
			dispatcher.RemoveListener(TrooperEvent.SpeedUp, OnSpeedUpSkill);
			dispatcher.RemoveListener(TrooperEvent.Invincible, OnInvincibleSkill);
			dispatcher.RemoveListener(GamePlayEvent.ThrowGranadeStart, OnThrowGranadeStart);
			dispatcher.RemoveListener(GamePlayEvent.ThrowGranadeEnd, OnThrowGranadeEnd);
			dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
			dispatcher.RemoveListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			dispatcher.RemoveListener(GamePlayEvent.Failed, OnFail);
		}
	}
}
