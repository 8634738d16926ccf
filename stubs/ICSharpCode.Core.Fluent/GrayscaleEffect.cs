// Stand-in for ICSharpCode.Core.Fluent.GrayscaleEffect: the effect that shows a disabled tool in
// grey. The pixel shader is the ps_2_0 byte code of:
//     def c0, 0.299, 0.587, 0.114, 0
//     dcl t0.xy
//     dcl_2d s0
//     texld r0, t0, s0
//     dp3 r1.xyz, r0, c0      (luminance of the premultiplied colour)
//     mov r1.w, r0.w
//     mov oC0, r1
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Effects;

namespace ICSharpCode.Core.Fluent
{
    public class GrayscaleEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(GrayscaleEffect), 0);

        private static readonly uint[] ShaderTokens =
        {
            0xFFFF0200,                                                   // ps_2_0
            0x05000051, 0xA00F0000, 0x3E991687, 0x3F1645A2, 0x3DE978D5, 0x00000000, // def c0, 0.299, 0.587, 0.114, 0
            0x0200001F, 0x80000000, 0xB0030000,                           // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,                           // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800,               // texld r0, t0, s0
            0x03000008, 0x80070001, 0x80E40000, 0xA0E40000,               // dp3 r1.xyz, r0, c0
            0x02000001, 0x80080001, 0x80FF0000,                           // mov r1.w, r0.w
            0x02000001, 0x800F0800, 0x80E40001,                           // mov oC0, r1
            0x0000FFFF                                                    // end
        };

        private static PixelShader shader;

        public GrayscaleEffect()
        {
            PixelShader = GetShader();
            UpdateShaderValue(InputProperty);
        }

        private static PixelShader GetShader()
        {
            if (shader == null)
            {
                byte[] bytes = new byte[ShaderTokens.Length * 4];
                Buffer.BlockCopy(ShaderTokens, 0, bytes, 0, bytes.Length);
                PixelShader pixelShader = new PixelShader();
                pixelShader.SetStreamSource(new MemoryStream(bytes));
                pixelShader.Freeze();
                shader = pixelShader;
            }
            return shader;
        }
    }
}
