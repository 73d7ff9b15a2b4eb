using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class RobotLightSensor : RobotDevice
{
  private static readonly Resolution cameraResolution = new Resolution()
  {
    width = 16,
    height = 16
  };
  private Texture2D tex2D;
  public RobotLightSensorElement[] sensorElements;
  public Color backgroundColor = Color.black;

  private void Awake()
  {
    if ((bool) ((UnityEngine.Object) this.light))
      this.light.enabled = false;
    this.camera.clearFlags = CameraClearFlags.SolidColor;
    this.camera.backgroundColor = this.backgroundColor;
    this.camera.enabled = false;
  }

  private void Start()
  {
    this.tex2D = new Texture2D(Mathf.CeilToInt((float) RobotLightSensor.cameraResolution.width * this.camera.rect.width), Mathf.CeilToInt((float) RobotLightSensor.cameraResolution.height * this.camera.rect.height));
  }

  private void Reset()
  {
    this.sensorElements = ((IEnumerable<RobotLightSensorElement>) this.gameObject.FindComponentsInDescendents<RobotLightSensorElement>()).ToArray<RobotLightSensorElement>();
    if ((bool) ((UnityEngine.Object) this.camera))
    {
      this.camera.clearFlags = CameraClearFlags.SolidColor;
      this.camera.backgroundColor = Color.black;
      this.camera.enabled = false;
    }
    if (!(bool) ((UnityEngine.Object) this.light))
      return;
    this.light.enabled = false;
  }

  private void Update()
  {
    if ((bool) ((UnityEngine.Object) this.light))
      this.light.enabled = false;
    RenderTexture temporary1 = RenderTexture.GetTemporary(RobotLightSensor.cameraResolution.width, RobotLightSensor.cameraResolution.height);
    try
    {
      this.camera.targetTexture = temporary1;
      this.camera.Render();
      RenderTexture.active = temporary1;
      this.tex2D.ReadPixels(new Rect((float) (temporary1.width - this.tex2D.width), (float) (temporary1.height - this.tex2D.height), (float) this.tex2D.width, (float) this.tex2D.height), 0, 0, false);
      this.tex2D.Apply();
      RenderTexture.active = (RenderTexture) null;
    }
    finally
    {
      this.camera.targetTexture = (RenderTexture) null;
      RenderTexture.ReleaseTemporary(temporary1);
    }
    Color[] pixels1 = this.tex2D.GetPixels();
    int width = this.tex2D.width;
    int num1 = width / this.sensorElements.Length;
    int height = this.tex2D.height;
    for (int index1 = 0; index1 < this.sensorElements.Length; ++index1)
    {
      float num2 = 0.0f;
      for (int index2 = 0; index2 < height; ++index2)
      {
        int num3 = index2 * width + index1 * num1;
        for (int index3 = 0; index3 < num1; ++index3)
          num2 += pixels1[num3 + index3].grayscale;
      }
      this.sensorElements[index1].ambientLightValue = num2 / (float) (num1 * height);
    }
    if ((bool) ((UnityEngine.Object) this.light))
    {
      this.light.enabled = true;
      RenderTexture temporary2 = RenderTexture.GetTemporary(RobotLightSensor.cameraResolution.width, RobotLightSensor.cameraResolution.height);
      try
      {
        this.camera.targetTexture = temporary2;
        this.camera.Render();
        RenderTexture.active = temporary2;
        this.tex2D.ReadPixels(new Rect((float) (temporary2.width - this.tex2D.width), (float) (temporary2.height - this.tex2D.height), (float) this.tex2D.width, (float) this.tex2D.height), 0, 0, false);
        this.tex2D.Apply();
        RenderTexture.active = (RenderTexture) null;
      }
      finally
      {
        this.camera.targetTexture = (RenderTexture) null;
        RenderTexture.ReleaseTemporary(temporary2);
      }
      pixels1 = this.tex2D.GetPixels();
    }
    for (int index1 = 0; index1 < this.sensorElements.Length; ++index1)
    {
      float num2 = 0.0f;
      float num3 = 0.0f;
      float num4 = 0.0f;
      float num5 = 0.0f;
      for (int index2 = 0; index2 < height; ++index2)
      {
        int num6 = index2 * width + index1 * num1;
        for (int index3 = 0; index3 < num1; ++index3)
        {
          num2 += pixels1[num6 + index3].grayscale;
          num3 += pixels1[num6 + index3].r;
          num4 += pixels1[num6 + index3].g;
          num5 += pixels1[num6 + index3].b;
        }
      }
      this.sensorElements[index1].activeLightValue = num2 / (float) (num1 * height);
      this.sensorElements[index1].redValue = num3 / (float) (num1 * height);
      this.sensorElements[index1].greenValue = num4 / (float) (num1 * height);
      this.sensorElements[index1].blueValue = num5 / (float) (num1 * height);
    }
    if (!(bool) ((UnityEngine.Object) this.light))
      return;
    this.light.enabled = false;
  }
}
