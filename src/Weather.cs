/*
 * Holds the time of day and weather read from the Environment table and draws cloud, rain and
 * darkness overlays from them. loadContent must run before draw, since it creates every texture
 * draw uses. Each update moves each 0–100 visibility value one step toward a target set by the
 * weather or time. The step is 0.1, or darkFallSpeed for darkness, and the value snaps to the
 * target once within 0.5. For example, clouds rising from 0 toward 55 take about 545 updates.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace MerchantSeas
{
	public class Weather
	{
		/// <summary>
		/// Last valid frame index, inclusive; the array holds rainTextureMax + 1 frames, rain0 to
		/// rain19.
		/// </summary>
		public static int rainTextureMax = 19;
		public static int currentRainTexture = 0;

		public static Texture2D darknessTexture;
		public static Texture2D cloudTexture;
		public static Texture2D[] rainTextures;

		public enum TYPE {
			clear = 1,
			lightClouds = 2,
			heavyClouds = 3,
			rain = 4,
		};
		public enum TIME {
			noon = 12,
			evening = 18,
			midnight = 24,
			morning = 6
		};
		public static TYPE type = TYPE.clear;
		public static TIME time = TIME.noon;

		public static float darkness = 0;
		public static float cloudVisibility = 0;
		public static float rainVisibility = 0;
		public static float cloudPosX = 0;
		public static float cloudSpeed = 0.3f;
		public static float darkFallSpeed = 0.1f;

		public static void loadContent ()
		{
			setWeather();

			// A one-pixel texture whose colour draw rewrites each frame; the window-sized source
			// rectangle sets the drawn size.
			darknessTexture = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
			darknessTexture.SetData(new Color[] { new Color(0, 0, 0, 0) });
			
			cloudTexture = Misc.loadTex("Images/weather/clouds");

			rainTextures = new Texture2D[rainTextureMax + 1];
			for (int iter = 0; iter <= rainTextureMax; ++iter)
			{
				rainTextures[iter] = Misc.loadTex("Images/weather/rain/rain" + iter);
			}
		}
		public static void update ()
		{
			updateClouds();
			updateDarkness();
			updateRain();
		}

		public static void draw ()
		{
			// Converts the 0–100 visibility into the 0–1 alpha the colour takes.
			float cloudOpacity = (cloudVisibility / 100);
			if (App.ship.port == Port.NAME.None && App.showClouds)
			{
				// Three copies 1024 pixels apart, with cloudPosX kept in [0, 1024), make the
				// clouds tile horizontally. Clouds are drawn only when the ship is not in a port
				// and showClouds is set.
				App.spriteBatch.Draw(cloudTexture, new Vector2(cloudPosX - 1024, 0f), null, new Color(255f, 255f, 255f, cloudOpacity), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0f);
				App.spriteBatch.Draw(cloudTexture, new Vector2(cloudPosX, 0f), null, new Color(255f, 255f, 255f, cloudOpacity), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0f);
				App.spriteBatch.Draw(cloudTexture, new Vector2(cloudPosX + 1024, 0f), null, new Color(255f, 255f, 255f, cloudOpacity), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0f);
			}
			if (App.showRain)
			{
				Texture2D currentTexture = rainTextures[currentRainTexture];
				App.spriteBatch.Draw(currentTexture, new Vector2(0, 0), null, new Color(255f, 255f, 255f, rainVisibility / 100), 0, new Vector2(0,0), 1, SpriteEffects.None, 0);
			}
			// For example, darkness 40 gives an alpha of 0.4.
			darknessTexture.SetData(new Color[] { new Color(0f, 0f, 0f, darkness / 100) });
			App.spriteBatch.Draw(darknessTexture, new Vector2(0, 0), new Rectangle(0, 0, App.windowWidth, App.windowHeight), Color.White);
		}
		public static void setWeather ()
		{
			// If several rows come back the last one wins; with none, time and type keep their
			// values.
			Result result = HTTP.query("SELECT envTime, envWeather FROM Environment;");
			foreach (Hashtable row in result.rows)
			{
				time = (TIME)Misc.toInt(row["envTime"]);
				type = (TYPE)Misc.toInt(row["envWeather"]);
			}
		}
		public static void updateDarkness ()
		{
			float amountToBe = 0;
			// Only midnight gives a non-zero target (40); morning, noon and evening all ease to 0.
			if (time == TIME.morning || time == TIME.noon)
			{
				amountToBe = 0;
			}
			if (time == TIME.evening)
			{
				amountToBe = 0;
			}
			if (time == TIME.midnight)
			{
				amountToBe = 40;
			}

			float difference = amountToBe - darkness;
			if (Math.Abs(difference) > 0.5f)
			{
				if (amountToBe > darkness)
				{
					darkness += darkFallSpeed;
				}
				else
				{
					darkness -= darkFallSpeed;
				}
			}
			else
			{
				darkness = amountToBe;
			}

			// Applied after the easing, so with darkness turned off the value resets to 0 and
			// fades in again from 0 when turned back on.
			if (!App.showDarkness)
			{
				darkness = 0;
			}
		}
		public static void updateClouds ()
		{
			float amountToBe = 0;
			if (type == TYPE.lightClouds)
			{
				amountToBe = 55;
			}
			if (type == TYPE.heavyClouds)
			{
				amountToBe = 80;
			}

			float difference = amountToBe - cloudVisibility;
			if (Math.Abs(difference) > 0.5f)
			{
				if (amountToBe > cloudVisibility)
				{
					cloudVisibility += 0.1f;
				}
				else
				{
					cloudVisibility -= 0.1f;
				}
			}
			else
			{
				cloudVisibility = amountToBe;
			}

			// Clouds drift by cloudSpeed minus the ship's sideways movement. The wrap adds or
			// subtracts 1024 once per call, e.g. 1023.9 + 0.3 = 1024.2 becomes 0.2.
			cloudPosX += cloudSpeed - App.ship.distanceMovedSideways;
			if (cloudPosX >= 1024)
			{
				cloudPosX -= 1024;
			}
			else if (cloudPosX < 0)
			{
				cloudPosX += 1024;
			}
		}
		public static void updateRain ()
		{
			float amountToBe = 0;
			if (type == TYPE.rain)
			{
				amountToBe = 80;
			}

			float difference = amountToBe - rainVisibility;
			if (Math.Abs(difference) > 0.5f)
			{
				if (amountToBe > rainVisibility)
				{
					rainVisibility += 0.1f;
				}
				else
				{
					rainVisibility -= 0.1f;
				}
			}
			else
			{
				rainVisibility = amountToBe;
			}

			// The rain frame advances on every update whether or not it rains or rain is shown,
			// cycling 0 to 19.
			++currentRainTexture;
			if (currentRainTexture > rainTextureMax)
			{
				currentRainTexture = 0;
			}
		}

	}
}
