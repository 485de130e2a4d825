/*
 * Takes a one-off snapshot of the interior through the main camera at start-up and shows it as a
 * sprite behind the kitchen, optionally blurred. Start hides the kitchen, renders the camera into
 * a screen-sized render texture and copies that into a readable texture. If blurRadius is above 1,
 * it builds a normalised weight mask and replaces the upper half of the image with a weighted
 * average of each pixel's neighbours. The sprite is then scaled to fill the orthographic view, the
 * camera is restored, and the interior objects are destroyed.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMInteriorTextureCreator : MonoBehaviour
  {
    public GameObject kitchen = null;
    public GameObject interior = null;
    public GameObject interiorRenderer = null;
    /// <summary>
    /// Falls from weight 1 at the mask centre to 0 at a normalised distance of 1.
    /// </summary>
    private AnimationCurve blurCurve = AnimationCurve.EaseInOut(0.0f, 1f, 1f, 0.0f);
    public int blurRadius = 5;
    private new Camera camera;
    private float[,] blurMask;
    private int maskCenterX;
    private int maskCenterY;
    private float[,] textureR;
    private float[,] textureG;
    private float[,] textureB;

    private void Start()
    {
      this.camera = Camera.main;
      this.kitchen.SetActive(false);
      this.interior.SetActive(true);
      RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
      renderTexture.Create();
      this.camera.targetTexture = renderTexture;
      this.camera.Render();
      // ReadPixels copies from the active render texture, so it must be set before the read.
      RenderTexture.active = renderTexture;
      Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height);
      texture.ReadPixels(new Rect(0.0f, 0.0f, renderTexture.width, renderTexture.height), 0, 0);
      texture.Apply();
      if (this.blurRadius > 1)
      {
        this.InitBlur();
        int width = texture.width;
        int height = texture.height;
        this.textureR = new float[width, height];
        this.textureG = new float[width, height];
        this.textureB = new float[width, height];
        // Texture rows count up from the bottom, so these loops cover only the upper half of the
        // image.
        int halfHeight = (int) (height * 0.5);
        for (int x = 0; x < width; ++x)
        {
          for (int y = halfHeight; y < height; ++y)
          {
            Color pixel = texture.GetPixel(x, y);
            this.textureR[x, y] = pixel.r;
            this.textureG[x, y] = pixel.g;
            this.textureB[x, y] = pixel.b;
          }
        }
        Texture2D blurredTexture = new Texture2D(width, height);
        for (int x = 0; x < width; ++x)
        {
          for (int y = halfHeight; y < height; ++y)
            blurredTexture.SetPixel(x, y, this.GetBlurPixel(x, y, width, height));
        }
        blurredTexture.Apply();
        Object.Destroy(texture);
        texture = blurredTexture;
      }
      this.interiorRenderer.transform.localScale = new Vector3(1f, 1f, 1f);
      Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, renderTexture.width, renderTexture.height), new Vector2(0.5f, 0.5f));
      SpriteRenderer spriteRenderer = this.interiorRenderer.GetComponent<SpriteRenderer>();
      spriteRenderer.sprite = sprite;
      float viewHeight = this.camera.orthographicSize * 2f;
      // Visible world size: orthographicSize 5 on a 1920×1080 screen gives 10 high and about 17.78
      // wide, and dividing by the sprite's bounds stretches it to fill that area.
      float viewWidth = (float) (viewHeight / (double) Screen.height * Screen.width);
      this.interiorRenderer.transform.localScale = new Vector3(viewWidth / spriteRenderer.sprite.bounds.size.x, viewHeight / spriteRenderer.sprite.bounds.size.y, 1f);
      // The camera goes back to drawing to the screen before the temporary texture is freed.
      RenderTexture.active = null;
      this.camera.targetTexture = null;
      Object.Destroy(renderTexture);
      this.kitchen.SetActive(true);
      Object.Destroy(this.interior);
    }

    private void InitBlur()
    {
      this.blurMask = new float[this.blurRadius, this.blurRadius];
      // Mathf.Round rounds halves to even, so radius 5 puts the centre at 2, and radius 4 also at
      // 2.
      this.maskCenterX = (int) Mathf.Round(this.blurRadius / 2f);
      this.maskCenterY = this.maskCenterX;
      Vector2 center = new Vector2(this.maskCenterX, this.maskCenterY);
      Vector2 point = new Vector2()
      {
        x = 0.0f,
        y = 0.0f
      };
      // Distance from the centre to corner (0,0) sets the scale: for radius 5 it is √8 ≈ 2.83,
      // giving that corner weight 0 and the centre weight 1.
      float maxDistance = Vector2.Distance(center, point);
      float weightSum = 0.0f;
      for (int maskX = 0; maskX < this.blurRadius; ++maskX)
      {
        for (int maskY = 0; maskY < this.blurRadius; ++maskY)
        {
          point.x = maskX;
          point.y = maskY;
          this.blurMask[maskX, maskY] = this.blurCurve.Evaluate(Vector2.Distance(center, point) / maxDistance);
          weightSum += this.blurMask[maskX, maskY];
        }
      }
      // Dividing by the sum makes the weights add up to 1, so the blur keeps overall brightness.
      for (int maskX = 0; maskX < this.blurRadius; ++maskX)
      {
        for (int maskY = 0; maskY < this.blurRadius; ++maskY)
          this.blurMask[maskX, maskY] /= weightSum;
      }
    }

    private Color GetBlurPixel(int px, int py, int width, int height)
    {
      // Starts from black with full alpha and adds the weighted samples; alpha is not blurred.
      Color color = Color.black;
      color.a = 1f;
      for (int maskX = 0; maskX < this.blurRadius; ++maskX)
      {
        for (int maskY = 0; maskY < this.blurRadius; ++maskY)
        {
          int x = px + (maskX - this.maskCenterX);
          int y = py + (maskY - this.maskCenterY);
          // Samples outside the texture are skipped, not clamped to the edge.
          if (x >= 0 && y >= 0 && x < width && y < height)
          {
            float weight = this.blurMask[maskX, maskY];
            color.r += this.textureR[x, y] * weight;
            color.g += this.textureG[x, y] * weight;
            color.b += this.textureB[x, y] * weight;
          }
        }
      }
      return color;
    }
  }
}
