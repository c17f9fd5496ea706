/*
 * A lazily created singleton that owns the game's sounds. Load creates the effect players, and
 * ChangeState swaps the background track for the splash, menu or play state. Update, called in the
 * play state, moves to the next of four game tracks whenever the current one stops. Cutscene
 * screens use the public players directly, and DisposeOpening releases them once CutsceneScreen4
 * starts gameplay. Load must run before any public player is used, and a track must already exist
 * before ChangeGameMusic is called on its own.
 */
using System;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;

namespace Dodge
{
	public class SoundManager
	{
		/// <summary>
		/// Created by the first GetInstance call and reused afterwards.
		/// </summary>
		static SoundManager	m_pInstance;
		
		static int NO_OF_SONGS = 4;
		static int NO_OF_SPLAT_SOUNDS = 2;
		
		public enum State
		{
			GAME_SPLASH,
			GAME_PLAY,
			GAME_MENU,
		}
		
		Bgm m_pBgm;
		BgmPlayer m_pBgmPlayer;
		
		// General opening scene stuff
		Sound m_pTrafficSound;
		public SoundPlayer m_pSoundPlayerTraffic;
		
		// Normal gameplay stuff
		Sound[] m_pSplatSounds;
		/// <summary>
		/// Recreated by each PlaySplat call; null until the first splat.
		/// </summary>
		SoundPlayer m_pSoundPlayerSplat;
		Sound m_pCoinSound;
		public SoundPlayer m_pSoundPlayerCoin;
		
		// Cutscene stuff
		Sound m_pThinkingSound;
		public SoundPlayer m_pSoundPlayerThinking;
		Sound m_pClearThroatSound;
		public SoundPlayer m_pSoundPlayerClearThroat;
		Sound m_pSingingSound;
		public SoundPlayer m_pSoundPlayerSinging;
		
		/// <summary>
		/// Holds GAME_SPLASH, the enum's first value, until ChangeState is called.
		/// </summary>
		State m_eState;
		/// <summary>
		/// Index into the four game tracks; Load seeds it randomly.
		/// </summary>
		int m_iCurrentSong;
		
		public SoundManager ()
		{
			
		}
		
		public static SoundManager GetInstance()
		{
			if(m_pInstance == null)
			{
				m_pInstance = new SoundManager();
			}
			
			return m_pInstance;
		}
		
		public void Load()
		{
			// Random.Next(4) returns 0 to 3, so the first ChangeGameMusic call plays track (seed +
			// 1) mod 4.
			m_iCurrentSong = new Random().Next(NO_OF_SONGS);
			
			// Opening scene stuff
			m_pTrafficSound = new Sound("/Application/resources/sound/Effects/StreetTraffic.wav");
			m_pSoundPlayerTraffic = m_pTrafficSound.CreatePlayer();
			m_pSoundPlayerTraffic.Volume = 0.5f;
			m_pCoinSound = new Sound("/Application/resources/sound/Effects/Coin.wav");
			m_pSoundPlayerCoin = m_pCoinSound.CreatePlayer();
			
			// Game play stuff
			m_pSplatSounds = new Sound[NO_OF_SPLAT_SOUNDS];
			m_pSplatSounds[0] = new Sound("/Application/resources/sound/Effects/Splat.wav");
			m_pSplatSounds[1] = new Sound("/Application/resources/sound/Effects/Splat2.wav");
			m_pSoundPlayerSplat = null;
			
			// Cutscene stuff
			m_pThinkingSound = new Sound("/Application/resources/sound/Effects/Thinking.wav");
			m_pSoundPlayerThinking = m_pThinkingSound.CreatePlayer();
			m_pClearThroatSound = new Sound("/Application/resources/sound/Effects/ClearThroat.wav");
			m_pSoundPlayerClearThroat = m_pClearThroatSound.CreatePlayer();
			m_pSingingSound = new Sound("/Application/resources/sound/Effects/Singing.wav");
			m_pSoundPlayerSinging = m_pSingingSound.CreatePlayer();
			m_pSoundPlayerSinging.Volume = 0.25f;
		}
		
		public void Update()
		{
			// Figure out if we need to change songs
			if(m_eState == State.GAME_PLAY)
			{
				// Change game music if finished
				if(m_pBgmPlayer.Status == BgmStatus.Stopped)
				{
					// Menu and splash tracks are set to loop but game tracks are not, so in
					// GAME_PLAY a Stopped status here triggers the next track.
					ChangeGameMusic();
				}
			}
		}
		
		public void ChangeGameMusic()
		{
			// Pre-increment then wrap, so 3 becomes 0 and the four tracks play in order from the
			// random seed.
			m_iCurrentSong = ++m_iCurrentSong % NO_OF_SONGS;
			
			// Both are disposed without a null check, so m_pBgmPlayer and m_pBgm must already be
			// set.
			m_pBgmPlayer.Dispose();
			m_pBgm.Dispose();
			
			Bgm bgm = null;
			switch(m_iCurrentSong)
			{
			case 0:
				bgm = new Bgm("/Application/resources/sound/Batty McFaddin.mp3");
				break;
			case 1:
				bgm = new Bgm("/Application/resources/sound/Call to Adventure.mp3");
				break;
			case 2:
				bgm = new Bgm("/Application/resources/sound/Fun in a Bottle.mp3");
				break;
			case 3:
				bgm = new Bgm("/Application/resources/sound/The Builder.mp3");
				break;
			}
			
			
			m_pBgm = bgm;
			// The modulo above keeps the index in the range 0 to 3, so one case always assigns
			// bgm.
			m_pBgmPlayer = bgm.CreatePlayer();
			m_pBgmPlayer.Play();
		}
		
		public void ChangeState(State eState)
		{
			m_eState = eState;
			
			// Stop playing what's being played
			if(m_pBgmPlayer != null)
				m_pBgmPlayer.Dispose();
			if(m_pBgm != null)
				m_pBgm.Dispose();
			
			// Change playing state
			switch(eState)
			{
				case State.GAME_MENU:
				{
					m_pBgm = new Bgm("/Application/resources/sound/Sidewalk Shade.mp3");
					m_pBgmPlayer = m_pBgm.CreatePlayer();
					m_pBgmPlayer.Loop = true;
				}
				break;
				
				case State.GAME_PLAY:
				{
					ChangeGameMusic();
				}
				break;
				
				case State.GAME_SPLASH:
				{
					m_pBgm = new Bgm("/Application/resources/sound/Brightly Fancy.mp3");
					m_pBgmPlayer = m_pBgm.CreatePlayer();
					m_pBgmPlayer.Loop = true;
				}
				break;
			}
			
			// Play what you selected
			m_pBgmPlayer.Play();
		}
		
		public void Terminate()
		{
			// Only the background player is disposed here.
			m_pBgmPlayer.Dispose();
		}
		
		// For normal game play mode
		public void PlaySplat()
		{
			// Picks one of the two splat sounds at random on each call.
			int iSoundIndex = new Random().Next(NO_OF_SPLAT_SOUNDS);
			
			if(m_pSoundPlayerSplat != null)
				m_pSoundPlayerSplat.Dispose();
			// Only one splat player is kept, so the previous one is disposed before the new player
			// is created.
			m_pSoundPlayerSplat = m_pSplatSounds[iSoundIndex].CreatePlayer();
			m_pSoundPlayerSplat.Play();
		}
		
		public void DisposeOpening()
		{
			// Opening scene stuff
			m_pSoundPlayerTraffic.Dispose();
			m_pSoundPlayerTraffic = null;
			m_pTrafficSound.Dispose();
			m_pTrafficSound = null;
			
			m_pSoundPlayerThinking.Dispose();
			m_pSoundPlayerThinking = null;
			m_pThinkingSound.Dispose();
			m_pThinkingSound = null;
			
			m_pSoundPlayerClearThroat.Dispose();
			m_pSoundPlayerClearThroat = null;
			m_pClearThroatSound.Dispose();
			m_pClearThroatSound = null;
			
			m_pSoundPlayerSinging.Dispose();
			m_pSoundPlayerSinging = null;
			m_pSingingSound.Dispose();
			m_pSingingSound = null;
		}
	}
}
