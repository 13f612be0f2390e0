/*
 * Runs the game's audio through one set of shared static cues and the audio categories of
 * App.engine. loadContent must run first, because update reads the cues it creates. Each update
 * restarts the rain cue if it has stopped, sets rain and waves volume from settings and ship
 * state, and picks the music for the ship's port. Changing music is a crossfade driven by fadeOut,
 * fadeIn and musicVolume, moving a fixed step on each call. The chosen volume is then written to
 * the Music category, or zero if App.musicOn is off.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace MerchantSeas {
    public class Sound {
        /// <summary>
        /// fadeIn starts true so the first music update raises the volume from zero.
        /// </summary>
        public static bool fadeOut = false, fadeIn = true;
        public static float musicVolume = 0f;
        public static Cue currentMusic, rainCue, wavesCue, clickCue, hoverCue, targetMusic;

        public static void loadContent() {
            currentMusic = App.soundBank.GetCue("at_sea_night_2");
            targetMusic = currentMusic;
            clickCue = App.soundBank.GetCue("click");
            hoverCue = App.soundBank.GetCue("hover");
            rainCue = App.soundBank.GetCue("rain_1");
            wavesCue = App.soundBank.GetCue("rain_1");
            App.engine.GetCategory("Waves").SetVolume(0);
            App.engine.GetCategory("Rain").SetVolume(0);
            App.engine.GetCategory("UI").SetVolume(0.5f);
            AudioCategory musicCategory = App.engine.GetCategory("Music");
            musicVolume = 0;
            // Music starts silent and is faded in by adjustMusicVolume.
            musicCategory.SetVolume(musicVolume);
        }

        public static void update() {
            if (!rainCue.IsPlaying) {
                rainCue.Play();
            }
            if (!wavesCue.IsPlaying) {
            }
            adjustRainVolume();
            adjustWavesVolume();
            setMusic();

            AudioCategory musicCategory = App.engine.GetCategory("Music");
            if (App.musicOn) {
                musicCategory.SetVolume(musicVolume);
            } else {
                musicCategory.SetVolume(0);
            }
        }

        public static void play() {
            // Starting just above zero keeps adjustMusicVolume's zero branch from stopping and
            // swapping the cue on its next call, unless a fade-out is already running.
            musicVolume = 0.01f;
            currentMusic.Play();
        }

        public static void playEffect(String cueString) {
            if (App.effectsOn)
                App.soundBank.PlayCue(cueString);
        }

        public static void adjustRainVolume() {
            AudioCategory rainCategory = App.engine.GetCategory("Rain");
            if (!App.effectsOn || App.state == App.STATE.login || !App.showRain) {
                rainCategory.SetVolume(0);
            }
            else {
                rainCategory.SetVolume(Weather.rainVisibility / 100 * 2);
            }
        }

        public static void adjustWavesVolume() {
            AudioCategory wavesCategory = App.engine.GetCategory("Waves");
            if (App.ship.port == Port.NAME.None) {
                // One at sea and zero in port. The check below runs last and overrides this for
                // the login screen or when effects are off.
                wavesCategory.SetVolume(1);
            }
            else {
                wavesCategory.SetVolume(0);
            }
            if (!App.effectsOn || App.state == App.STATE.login) {
                wavesCategory.SetVolume(0);
            }
            
        }

        public static void setMusic() {
            Port.NAME portName = App.ship.port;
            Port.TYPE portType;
            // Port types that match none of the branches leave targetMusic as it was.
            if (portName != Port.NAME.None) {
                portType = Port.types[portName];
                if (portType == Port.TYPE.seaside || portType == Port.TYPE.italian) {
                    setMusicTo("city_1");
                }
                if (portType == Port.TYPE.island) {
                    setMusicTo("city_1");
                }

                if (portType == Port.TYPE.cultured || portType == Port.TYPE.snow) {
                    setMusicTo("snow_town");
                }
                if (portType == Port.TYPE.desert) {
                    setMusicTo("desert_town");
                }

            }
            else {
                setMusicTo("at_sea_night_2");
            }
            adjustMusicVolume();
        }

        /// <summary>
        /// Only starts a fade when the name differs from the playing and the targeted cue, so
        /// calling this every frame is harmless.
        /// </summary>
        public static void setMusicTo(string name) {
            // A new name during a fade-out only replaces targetMusic, so the cue that plays when
            // the volume reaches zero is the last one requested.
            if (currentMusic.Name != name && targetMusic.Name != name) {
                targetMusic = App.soundBank.GetCue(name);
                fadeOut = true;
                fadeIn = false;
            }
        }

        public static void adjustMusicVolume() {
            if (fadeOut)
                musicVolume -= 1f / 60f;
            // Zero is where the cue is swapped: the current cue stops, targetMusic becomes current
            // and starts playing. This branch also runs at the first update after loadContent,
            // when the volume is already zero.
            if (musicVolume <= 0) {
                musicVolume = 0;
                fadeOut = false;
                fadeIn = true;
                currentMusic.Stop(AudioStopOptions.Immediate);
                currentMusic = targetMusic;
                currentMusic.Play();
            }
            if (fadeIn)
                musicVolume += 0.7f / 60f;
            if (musicVolume >= 0.7f) {
                musicVolume = 0.7f;
                fadeOut = false;
                fadeIn = false;
            }

        }
    }
}
