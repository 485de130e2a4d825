using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMInteriorTextureCreator : MonoBehaviour
  {
    public GameObject kitchen = (GameObject) null;
    public GameObject interior = (GameObject) null;
    public GameObject interiorRenderer = (GameObject) null;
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
      RenderTexture.active = renderTexture;
      Texture2D tex1 = new Texture2D(renderTexture.width, renderTexture.height);
      tex1.ReadPixels(new Rect(0.0f, 0.0f, (float) ((Texture) renderTexture).width, (float) ((Texture) renderTexture).height), 0, 0);
      tex1.Apply();
      if (this.blurRadius > 1)
      {
        this.InitBlur();
        int width = tex1.width;
        int height = tex1.height;
        this.textureR = new float[width, height];
        this.textureG = new float[width, height];
        this.textureB = new float[width, height];
        int num1 = (int) ((double) height * 0.5);
        for (int x = 0; x < width; ++x)
        {
          for (int y = num1; y < height; ++y)
          {
            Color pixel = tex1.GetPixel(x, y);
            this.textureR[x, y] = pixel.r;
            this.textureG[x, y] = pixel.g;
            this.textureB[x, y] = pixel.b;
          }
        }
        Texture2D tex2 = new Texture2D(width, height);
        for (int x = 0; x < width; ++x)
        {
          for (int y = num1; y < height; ++y)
            tex2.SetPixel(x, y, this.GetBlurPixel(x, y, width, height));
        }
        tex2.Apply();
        Object.Destroy((Object) tex1);
        tex1 = tex2;
      }
      this.interiorRenderer.transform.localScale = new Vector3(1f, 1f, 1f);
      Sprite fromTexture2D = Sprite.Create(tex1, new Rect(0.0f, 0.0f, (float) ((Texture) renderTexture).width, (float) ((Texture) renderTexture).height), new Vector2(0.5f, 0.5f));
      SpriteRenderer component = this.interiorRenderer.GetComponent<SpriteRenderer>();
      component.sprite = fromTexture2D;
      float num2 = this.camera.orthographicSize * 2f;
      float x1 = (float) ((double) num2 / (double) Screen.height * (double) Screen.width);
      this.interiorRenderer.transform.localScale = new Vector3(x1 / component.sprite.bounds.size.x, num2 / component.sprite.bounds.size.y, 1f);
      RenderTexture.active = (RenderTexture) null;
      this.camera.targetTexture = (RenderTexture) null;
      Object.Destroy((Object) renderTexture);
      this.kitchen.SetActive(true);
      Object.Destroy((Object) this.interior);
    }

    private void InitBlur()
    {
      this.blurMask = new float[this.blurRadius, this.blurRadius];
      this.maskCenterX = (int) Mathf.Round((float) ((double) this.blurRadius / 2.0));
      this.maskCenterY = this.maskCenterX;
      Vector2 vector2_1 = new Vector2((float) this.maskCenterX, (float) this.maskCenterY);
      Vector2 vector2_2 = new Vector2()
      {
        x = 0.0f,
        y = 0.0f
      };
      float num1 = Vector2.Distance(vector2_1, vector2_2);
      float num2 = 0.0f;
      for (int index1 = 0; index1 < this.blurRadius; ++index1)
      {
        for (int index2 = 0; index2 < this.blurRadius; ++index2)
        {
          vector2_2.x = (float) index1;
          vector2_2.y = (float) index2;
          this.blurMask[index1, index2] = this.blurCurve.Evaluate(Vector2.Distance(vector2_1, vector2_2) / num1);
          num2 += this.blurMask[index1, index2];
        }
      }
      for (int index1 = 0; index1 < this.blurRadius; ++index1)
      {
        for (int index2 = 0; index2 < this.blurRadius; ++index2)
          this.blurMask[index1, index2] /= num2;
      }
    }

    private Color GetBlurPixel(int px, int py, int width, int height)
    {
      Color black = Color.black;
      black.a = 1f;
      for (int index3 = 0; index3 < this.blurRadius; ++index3)
      {
        for (int index4 = 0; index4 < this.blurRadius; ++index4)
        {
          int num1 = px + (index3 - this.maskCenterX);
          int num2 = py + (index4 - this.maskCenterY);
          if (num1 >= 0 && num2 >= 0 && num1 < width && num2 < height)
          {
            float blurMask = this.blurMask[index3, index4];
            black.r += this.textureR[num1, num2] * blurMask;
            black.g += this.textureG[num1, num2] * blurMask;
            black.b += this.textureB[num1, num2] * blurMask;
          }
        }
      }
      return black;
    }
  }
}
