/*
 * Base for camera image effects. Subclasses set shader, then use blit, which runs Graphics.Blit
 * through a material built lazily from that shader on first use. OnDisable destroys the material,
 * and the next read of material builds it again.
 */
using UnityEngine;


namespace BrateLor.Shaders.ImageEffects
{
    [System.Serializable]
    [ExecuteInEditMode]
    public class IEBase : MonoBehaviour
    {
        private Material _material; 
        private Camera _camera;

        protected Material material
        {
            get
            {
                if (!_material)
                {
                    _material = new Material(shader);
                    // HideAndDontSave keeps this runtime material out of the hierarchy and out of
                    // saved scenes.
                    _material.hideFlags = HideFlags.HideAndDontSave;
                }

                return _material;
            }
        }

        protected Shader shader { get; set; }
        protected Camera camera
        {
            get
            {
                if (!_camera)
                {
                    _camera = GetComponent<Camera>();
                }

                return _camera;
            }
        }

        void Awake () 
        {
		
        }

        void Start () 
        {

        }
	
        void Update () 
        {
		
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination) {}

        protected void blit(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, material);
        }

        void OnDisable()
        {
            if (_material)
            {
                // DestroyImmediate is used because the component also runs in edit mode, where
                // Destroy is not allowed.
                DestroyImmediate(_material);
            }
        }
    }
}
