/*
 * Simulates a strip of light/color sensor elements with the attached camera. The camera is kept
 * disabled and is rendered by hand each Update into a 16×16 temporary texture: once with the light
 * off for ambient readings, then once with it on for active and RGB readings. Each image is cut
 * into equal vertical strips, one per RobotLightSensorElement, and each strip is averaged into
 * that element's fields. The light is switched off again at the end of each update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class RobotLightSensor : RobotDevice
{
  /// <summary>
  /// Sets the size of the render target; tex2D covers only the part of it given by the camera's
  /// viewport rect.
  /// </summary>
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
    if (this.light)
      this.light.enabled = false;
    this.camera.clearFlags = CameraClearFlags.SolidColor;
    this.camera.backgroundColor = this.backgroundColor;
    this.camera.enabled = false;
  }

  private void Start()
  {
    // For example, a rect width of 0.5 gives ceil(16 × 0.5) = 8 pixel columns.
    this.tex2D = new Texture2D(Mathf.CeilToInt(RobotLightSensor.cameraResolution.width * this.camera.rect.width), Mathf.CeilToInt(RobotLightSensor.cameraResolution.height * this.camera.rect.height));
  }

  private void Reset()
  {
    // Lists the elements in descendant order; the array index decides which strip of the image
    // each element reads.
    this.sensorElements = this.gameObject.FindComponentsInDescendents<RobotLightSensorElement>().ToArray();
    if (this.camera)
    {
      this.camera.clearFlags = CameraClearFlags.SolidColor;
      this.camera.backgroundColor = Color.black;
      this.camera.enabled = false;
    }
    if (!this.light)
      return;
    this.light.enabled = false;
  }

  private void Update()
  {
    if (this.light)
      this.light.enabled = false;
    RenderTexture ambientTexture = RenderTexture.GetTemporary(RobotLightSensor.cameraResolution.width, RobotLightSensor.cameraResolution.height);
    try
    {
      this.camera.targetTexture = ambientTexture;
      this.camera.Render();
      RenderTexture.active = ambientTexture;
      // Copies a block the size of tex2D from the maximum-x, maximum-y corner of the render; with
      // a full viewport both offsets are 0.
      this.tex2D.ReadPixels(new Rect(ambientTexture.width - this.tex2D.width, ambientTexture.height - this.tex2D.height, this.tex2D.width, this.tex2D.height), 0, 0, false);
      this.tex2D.Apply();
      RenderTexture.active = null;
    }
    finally
    {
      // Runs in finally so the temporary texture is released and the camera is detached even if
      // reading fails.
      this.camera.targetTexture = null;
      RenderTexture.ReleaseTemporary(ambientTexture);
    }
    Color[] pixels = this.tex2D.GetPixels();
    int width = this.tex2D.width;
    // Uses integer division, so leftover columns are ignored. For example, 16 columns shared by 3
    // elements give 5 columns each, and column 15 is never read.
    int elementWidth = width / this.sensorElements.Length;
    int height = this.tex2D.height;
    for (int element = 0; element < this.sensorElements.Length; ++element)
    {
      float ambientSum = 0.0f;
      for (int row = 0; row < height; ++row)
      {
        // GetPixels returns the pixels row by row, so element e's strip in a row starts at row ×
        // width + e × elementWidth.
        int rowStart = row * width + element * elementWidth;
        for (int column = 0; column < elementWidth; ++column)
          ambientSum += pixels[rowStart + column].grayscale;
      }
      // Divides by the strip's pixel count to get the mean grayscale, on the same 0–1 scale as
      // Color.grayscale.
      this.sensorElements[element].ambientLightValue = ambientSum / (float) (elementWidth * height);
    }
    // Without a light the ambient pixels are reused, so the active and RGB values come from the
    // same image as the ambient value.
    if (this.light)
    {
      this.light.enabled = true;
      RenderTexture activeTexture = RenderTexture.GetTemporary(RobotLightSensor.cameraResolution.width, RobotLightSensor.cameraResolution.height);
      try
      {
        this.camera.targetTexture = activeTexture;
        this.camera.Render();
        RenderTexture.active = activeTexture;
        this.tex2D.ReadPixels(new Rect(activeTexture.width - this.tex2D.width, activeTexture.height - this.tex2D.height, this.tex2D.width, this.tex2D.height), 0, 0, false);
        this.tex2D.Apply();
        RenderTexture.active = null;
      }
      finally
      {
        this.camera.targetTexture = null;
        RenderTexture.ReleaseTemporary(activeTexture);
      }
      pixels = this.tex2D.GetPixels();
    }
    // Fills the active and color values, which always come from the last captured image.
    for (int element = 0; element < this.sensorElements.Length; ++element)
    {
      float activeSum = 0.0f;
      float redSum = 0.0f;
      float greenSum = 0.0f;
      float blueSum = 0.0f;
      for (int row = 0; row < height; ++row)
      {
        int rowStart = row * width + element * elementWidth;
        for (int column = 0; column < elementWidth; ++column)
        {
          activeSum += pixels[rowStart + column].grayscale;
          redSum += pixels[rowStart + column].r;
          greenSum += pixels[rowStart + column].g;
          blueSum += pixels[rowStart + column].b;
        }
      }
      this.sensorElements[element].activeLightValue = activeSum / (float) (elementWidth * height);
      this.sensorElements[element].redValue = redSum / (float) (elementWidth * height);
      this.sensorElements[element].greenValue = greenSum / (float) (elementWidth * height);
      this.sensorElements[element].blueValue = blueSum / (float) (elementWidth * height);
    }
    if (!this.light)
      return;
    this.light.enabled = false;
  }
}
