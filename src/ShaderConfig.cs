using UnityEngine;

/// <summary>
/// The ShaderConfig component is used with a model and allows us to change the shader mode. Using this, we can change
/// the model to appear transparent, frozen, etc.
/// </summary>
public class ShaderConfig : MonoBehaviour
{
	/// <summary>
	/// The mode for our shader. Normal is the default. Frozen is the version when it's frozen. Etc.
	/// </summary>
	public enum ShaderMode
	{
		NORMAL,
		TRANSPARENT,
		STEALTH,
		FROZEN,
		OUTLINED
	}
	
	//Whether or not a particular material on the renderer should be hidden
	protected bool[] hidden;
	//The current shader mode
	protected ShaderMode currentMode;
	//The array of shaders used by this component
	protected Shader[] shaderOriginal;
	//The array of materials used
	protected Material[] materialOriginal;
	
	/// <summary>
	/// Check if we have no renderer.
	/// </summary>
	void Awake()
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Initializes the original values.
	/// </summary>
	protected void initOriginal()
	{
		// Runs once per component; later calls keep the first snapshot, so materials and shaders
		// swapped in by other modes never become the "original".
		if (shaderOriginal == null)
		{
			// Reading materials hands back this renderer's own material instances, so changing
			// their shaders below affects only this renderer.
			materialOriginal = GetComponent<Renderer>().materials;
			hidden = new bool[materialOriginal.Length];
			shaderOriginal = new Shader[materialOriginal.Length];
			//Collect the original shaders
			for (int i = 0; i < materialOriginal.Length; i++)
			{
				shaderOriginal[i] = materialOriginal[i].shader;
			}
		}
	}
	
	/// <summary>
	/// Sets the is hidden property of a material.
	/// </summary>
	/// <param name='index'>
	/// The index of the material.
	/// </param>
	/// <param name='isHidden'>
	/// Whether or not to hide the material.
	/// </param>
	public void setIsHidden(int index, bool isHidden)
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer == null)
		{
			return;
		}
		
		initOriginal();
		
		// The index must be below the original material count, or an IndexOutOfRangeException is
		// thrown.
		hidden[index] = isHidden;
		if (isHidden)
		{
			Material[] materials = renderer.materials;
			// The original material goes back into the slot first, because FROZEN or OUTLINED may
			// have put a shared material there.
			materials[index] = materialOriginal[index];
			materials[index].shader = MyGameMgr.getInstance().shaderHidden;
			renderer.materials = materials;
		}
		else
		{
			if (currentMode == ShaderMode.NORMAL)
			{
				// Shown as the visible state of the current mode. In FROZEN the whole slot is
				// swapped so the shared frozen material is not edited.
				renderer.materials[index].shader = shaderOriginal[index];
			} 
			else if (currentMode == ShaderMode.TRANSPARENT)
			{
				renderer.materials[index].shader = MyGameMgr.getInstance().shaderTransparent;
			} 
			else if (currentMode == ShaderMode.STEALTH)
			{
				renderer.materials[index].shader = MyGameMgr.getInstance().shaderStealth;
			} 
			else if (currentMode == ShaderMode.FROZEN)
			{
				materialOriginal[index].shader = shaderOriginal[index];
				Material[] materials = renderer.materials;
				materials[index] = MyGameMgr.getInstance().matFrozen;
				renderer.materials = materials;
			}
			else if (currentMode == ShaderMode.OUTLINED)
			{
				renderer.materials[index].shader = shaderOriginal[index];
			}
		}
	}
	
	/// <summary>
	/// Sets the shader mode.
	/// </summary>
	/// <param name='mode'>
	/// Mode to change to.
	/// </param>
	public void setMode(ShaderMode mode)
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer == null)
		{
			return;
		}
		initOriginal();
		
		currentMode = mode;
		
		if (currentMode == ShaderMode.NORMAL)
		{
			// NORMAL, TRANSPARENT and STEALTH reuse the original material objects and change their
			// shaders in place, so hidden slots keep the hidden shader.
			renderer.materials = materialOriginal;
			for (int i = 0; i < materialOriginal.Length; i++)
			{
				if (!hidden[i])
				{
					materialOriginal[i].shader = shaderOriginal[i];
				}
			}
		} 
		else if (currentMode == ShaderMode.TRANSPARENT)
		{
			renderer.materials = materialOriginal;
			for (int i = 0; i < materialOriginal.Length; i++)
			{
			        if (!hidden[i])
				{
					materialOriginal[i].shader = MyGameMgr.getInstance().shaderTransparent;
				}
			}
		} 
		else if (currentMode == ShaderMode.STEALTH)
		{
			renderer.materials = materialOriginal;
			for (int i = 0; i < materialOriginal.Length; i++)
			{
				if (!hidden[i])
				{
					materialOriginal[i].shader = MyGameMgr.getInstance().shaderStealth;
				}
			}
		} 
		else if (currentMode == ShaderMode.FROZEN)
		{
			// Hidden slots keep their own material, because one shared frozen material cannot hide
			// a single slot.
			Material[] materials = new Material[materialOriginal.Length];
			for (int i = 0; i < materials.Length; i++)
			{
				if (!hidden[i])
				{
					materials[i] = MyGameMgr.getInstance().matFrozen;
				}
				else
				{
					materials[i] = materialOriginal[i];
				}
			}
			renderer.materials = materials;
		}
		else if (currentMode == ShaderMode.OUTLINED)
		{
			//Append the outline material after the original materials
			Material[] materials = new Material[materialOriginal.Length + 1];
			for (int i = 0; i < materials.Length; i++)
			{
			        if (i < materials.Length - 1)
				{
					materials[i] = materialOriginal[i];
					if (!hidden[i])
					{
						materialOriginal[i].shader = shaderOriginal[i];
					}
				}
				else
				{
				    materials[i] = MyGameMgr.getInstance().matOutline;
				}
			}
			renderer.materials = materials;
		}
	}
	
	/// <summary>
	/// Sets the color of all materials in this renderer. This ignores the hiding function.
	/// </summary>
	/// <param name='c'>
	/// The color to set.
	/// </param>
	public void setColor(Color c)
	{
		// Sets the colour on whatever materials are assigned at the moment; in FROZEN this can
		// mean the shared frozen material.
		Material[] materials = GetComponent<Renderer>().materials;
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i].color = c;
		}
	}

	/// <summary>
	/// Sets the alpha of the material colors.
	/// </summary>
	/// <param name='alpha'>
	/// The alpha to set the material colors to.
	/// </param>
	public void setAlpha(float alpha)
	{
		Material[] materials = GetComponent<Renderer>().materials;
		for (int i = 0; i < materials.Length; i++)
		{
			// Only the alpha changes; red, green and blue stay as they are in each material.
			Color c = materials[i].color;
			c.a = alpha;
			materials[i].color = c;
		}
	}
	
	/// <summary>
	/// Configures the shaders in the given object's children to the given shader mode.
	/// </summary>
	/// <param name='obj'>
	/// The object whose children we want to configure (which should include the component).
	/// </param>
	/// <param name='mode'>
	/// Shader mode to change to.
	/// </param>
	public static void configureShaders(GameObject obj, ShaderMode mode)
	{
		// Finds the components on obj and its active children; renderer-less ones return early
		// inside setMode.
		ShaderConfig[] shaderConfigs = obj.GetComponentsInChildren<ShaderConfig>();
		for (int i = 0; i < shaderConfigs.Length; i++)
		{
			shaderConfigs[i].setMode(mode);
		}
	}

	/// <summary>
	/// Configures the shader alphas for the given object's children.
	/// </summary>
	/// <param name='obj'>
	/// The GameObject whose children we want to configure (which should include the component).
	/// </param>
	/// <param name='alpha'>
	/// The alpha to change the colors within the components to.
	/// </param>
	public static void configureShaderAlphas(GameObject obj, float alpha)
	{
		ShaderConfig[] shaderConfigs = obj.GetComponentsInChildren<ShaderConfig>();
		for (int i = 0; i < shaderConfigs.Length; i++)
		{
			shaderConfigs[i].setAlpha(alpha);
		}
	}
}
