/*
 * Spine atlas support types: attachment kinds, a texture loader contract taking pages and paths,
 * and wrap modes.
 */
using System;
using UMath = UnityEngine.Mathf;

namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}

	public interface TextureLoader {
		void Load (AtlasPage page, String path);
		void Unload (Object texture);
	}

	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}
}
