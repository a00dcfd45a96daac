using UnityEngine;
using System.Collections;

/// <summary>
/// A homing rocket. It flies at speed toward its target and explodes there, taking
/// PlayerData.RocketDamage off the target drone. The device whose own drone is the target decides
/// the hit, or a defuse by a tap (PrematureExplosion), and tells the other side, whose copy of the
/// rocket waits at the target until ExplodeRocket. A fake rocket (the splash) only flies.
/// </summary>
public class RocketScript : MonoBehaviour {

	public bool isFake;
	public float speed = 8;
	public float hitDistance = 0.5f;

	private Transform target;
	private PlayerType targetType;
	private ushort rocketId;
	private bool isExploded;

	public void SetTarget(Transform target, PlayerType targetType, Transform launcher, ushort rocketId){
		this.target = target;
		this.targetType = targetType;
		this.rocketId = rocketId;
		isExploded = false;
		if(launcher != null){
			transform.position = launcher.position;
		}
	}

	void FixedUpdate(){
		if(target == null || isExploded){
			return;
		}
		Vector2 toTarget = target.position - transform.position;
		float angle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg - 90;
		transform.rotation = Quaternion.Euler(0, 0, angle);
		if(toTarget.magnitude > hitDistance){
			transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.fixedDeltaTime);
			return;
		}
		if(isFake){
			Explode();
		}else if(targetType != PlayerType.Opponent){
			// The other side's copy of the rocket explodes only when this side tells it.
			ControlScript targetDrone = target.GetComponent<ControlScript>();
			targetDrone.TakeDamage(PlayerData.RocketDamage);
			TellOpponent();
			Explode();
		}
	}

	public void PrematureExplosion(){
		if(isExploded){
			return;
		}
		TellOpponent();
		Explode();
	}

	public void ExplodeRocket(){
		Explode();
	}

	void TellOpponent(){
		LevelManagerScript level = LevelManagerScript.instance;
		if(isFake || level == null || level.myDrone.isAgainstAI || CommunicationScript.instance == null){
			return;
		}
		CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate{
			context = DuelUpdateContext.StopPowerUp,
			powerUpType = (byte)PowerUpType.Rocket,
			rocketId = rocketId,
			healthMe = (byte)level.opponentDrone.health,
			healthOpponent = (byte)level.myDrone.health
		}, false);
	}

	void Explode(){
		isExploded = true;
		CameraScript.Shake(0.3f, 0.1f);
		LevelManagerScript level = LevelManagerScript.instance;
		if(!isFake && level != null && level.activeRockets.ContainsKey(rocketId) && level.activeRockets[rocketId] == gameObject){
			level.activeRockets.Remove(rocketId);
		}
		if(isFake){
			gameObject.SetActive(false);
		}else{
			Destroy(gameObject);
		}
	}
}
