using UnityEngine;

public class SoundManager:MonoBehaviour{
	public AudioClip targetHitSound;
	public AudioClip ambienceSounf;
	AudioClip soundClip;
	

	public AudioSource bgSource;
	public AudioSource effectsSource;
	public AudioSource movementSource;
	public AudioSource trainSound;
	//*** Play sound which is assigned in Editor for current Weapon
	public void playShootSound(AudioClip shootSound)
	{
		// Replacing the clip cuts off any effect still playing on this source.
		this.effectsSource.clip = shootSound;
		this.effectsSource.Play ();
	}

	public void playMovementSound()
	{
		// The check keeps repeated per-frame calls from restarting the loop.
		if(movementSource.isPlaying == false)
		{
			movementSource.Play();
		}	
	}
	public void stopMovementSound()
	{
		if(movementSource.isPlaying == true)
		{
			movementSource.Stop();
		}	
	}
	public void playeTrainSound()
	{
		if(trainSound.isPlaying == false)
		{
			trainSound.Play();
		}	
	}
	public void stopTrainSound()
	{
		if(trainSound.isPlaying == true)
		{
			trainSound.Stop();
		}	
	}

	//*** Play sound which is passed through paramerter *1 
	public void playSoundEffect(AudioClip soundClip, float delayTime)
	{
		// Only one delayed clip is held; a second call before the delay ends makes both
		// invocations play the newer clip.
		this.soundClip = soundClip;
		Invoke ("playSound", delayTime);
	}

	//*** Play sound which is passed through paramerter *2
	void playSound()
	{
		// PlayOneShot layers over the current effect instead of replacing it.
		this.effectsSource.PlayOneShot (soundClip);
	}

	//target hit sound
	public void playTargetSound(){
		this.effectsSource.clip = targetHitSound;
		this.effectsSource.Play ();
	}
}
