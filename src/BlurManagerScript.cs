/*
 * Copies the rendered screen into a texture after each camera render. On Pause, it builds a
 * box-averaged copy of the latest capture and shows that copy as a sprite on the panel's Image.
 * Pause does nothing until OnPostRender has captured at least once. CreateTexture is a separate
 * path: it renders Camera.main into a RenderTexture and reads it back, turning on the camera's
 * Blur image effect for that one render if the effect exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurManagerScript : MonoBehaviour {

    public GameObject panel;

    /// <summary>
    /// Latest full-screen capture, made in OnPostRender and read by Pause.
    /// </summary>
    Texture2D texture2D;
    Sprite blurredSprite;

    private Texture2D CreateTexture()
    {
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
        // ReadPixels reads from RenderTexture.active, so this target stays active until after the
        // readback and is cleared only then.
        RenderTexture.active = renderTexture;
        Camera.main.targetTexture = renderTexture;

        var blur = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        if (blur != null)
        {
            blur.enabled = true;
            Camera.main.Render();
            blur.enabled = false;
        }
        else
        {
            Camera.main.Render();
        }
        // The camera goes back to rendering to the screen before the readback, so later frames are
        // not drawn into this texture.
        Camera.main.targetTexture = null;

        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        RenderTexture.active = null;

        return texture;
    }


    public void Pause()
    {
        if(texture2D != null)
        {
            print("not null");
            // For a window size of 10, Blur reads up to 100 source pixels for every pixel of the
            // capture.
            Texture2D texture = Blur(texture2D, 10);
            if (blurredSprite != null)
            {
                // The sprite does not own its texture, so both are destroyed to release the
                // previous blurred image before it is replaced.
                Destroy(blurredSprite.texture);
                Destroy(blurredSprite);
            }
            blurredSprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0, 0));
            panel.GetComponent<Image>().sprite = blurredSprite;
            
        }
		
    }

    /// <summary>
    /// Unity calls this after the camera this script is attached to renders; each call destroys the
    /// previous capture before making a new one.
    /// </summary>
    void OnPostRender()
    {
        Destroy(texture2D);
        texture2D = new Texture2D(Screen.width, Screen.height);
        texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture2D.Apply();
        
    }

    public void Resume()
    {
    }

    private Texture2D Blur(Texture2D image, int blurSize)
    {
        Texture2D blurred = new Texture2D(image.width, image.height);

        // look at every pixel in the blur rectangle
        for (int xx = 0; xx < image.width; xx++)
        {
            for (int yy = 0; yy < image.height; yy++)
            {
                float avgR = 0, avgG = 0, avgB = 0, avgA = 0;
                int blurPixelCount = 0;

                // average the color of the red, green and blue for each pixel in the
                // blur size while making sure you don't go outside the image bounds
                for (int x = xx; (x < xx + blurSize && x < image.width); x++)
                {
                    for (int y = yy; (y < yy + blurSize && y < image.height); y++)
                    {
                        Color pixel = image.GetPixel(x, y);

                        avgR += pixel.r;
                        avgG += pixel.g;
                        avgB += pixel.b;
                        avgA += pixel.a;

                        blurPixelCount++;
                    }
                }

                avgR = avgR / blurPixelCount;
                avgG = avgG / blurPixelCount;
                avgB = avgB / blurPixelCount;
                avgA = avgA / blurPixelCount;

                // now that we know the average for the blur size, set each pixel to that color
                for (int x = xx; x < xx + blurSize && x < image.width; x++)
                    for (int y = yy; y < yy + blurSize && y < image.height; y++)
                        blurred.SetPixel(x, y, new Color(avgR, avgG, avgB, avgA));
            }
        }

        blurred.Apply();
        return blurred;
    }
}
