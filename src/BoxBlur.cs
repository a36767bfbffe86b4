using System;
using UnityEngine;

[ExecuteInEditMode]
public class BoxBlur : MonoBehaviour 
{
	public Material BlurMaterial;
	[Range(0.0f, 10.0f)]
	public int Iterations;
	[Range(0.0f, 4.0f)]
	public int DownRes; // The amount we reduce the quality of the image by. The higher this is,
	// The faster the shader wil be, but the effect will be of less quality.

	// This is how Unity applies an image effect to a camera.
	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		// Create an empty texture to pass to the shader.
		// The image will be the same size as the screen, bit shifted right x times. This is because the lower
		// the resolution, the faster the effect will run.
		int width = src.width >> DownRes;
		// Each step of DownRes halves both sides: with DownRes 2, a 1920x1080 source is blurred at
		// 480x270.
		int height = src.height >> DownRes;
		// Only one temporary texture is held at a time, and each is released once the next
		// replaces it. With Iterations at 0 the image is only scaled down and back up.
		RenderTexture buffer = RenderTexture.GetTemporary (width, height);

		// Store the original image
		Graphics.Blit (src, buffer);

		// Loop the effect a number of times
		for (int i = 0; i < Iterations; i++)
		{
			// Create a render texture for if more than one pass is done.
			var newBuffer = RenderTexture.GetTemporary (width, height);

			// Apply blur effect
			Graphics.Blit(buffer, newBuffer, BlurMaterial);


			// Clean up buffer
			RenderTexture.ReleaseTemporary (buffer);

			// Set new buffer in preperation for next iteration.
			buffer = newBuffer;
		} 

		// Now we have finished, pass the original texture with the blur
		// overlayed to the original destination.
		Graphics.Blit (buffer, dst);

		// Clean up buffer
		RenderTexture.ReleaseTemporary (buffer);
	}
}
