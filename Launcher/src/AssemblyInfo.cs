using System;
using System.Reflection;
using System.Runtime.InteropServices;

// プロジェクトが COM に公開される場合、次の GUID がタイプ ライブラリの ID になります
[assembly: Guid("947d11c4-aec3-4d8a-a9d7-37b56fa1bcc7")]

// アセンブリのバージョン情報は、次の 4 つの値で構成されます:
//
//      メジャー バージョン
//      マイナー バージョン 
//      ビルド番号
//      Revision
//
// すべての値を指定するか、下のように '*' を使ってビルドおよびリビジョン番号を 
// 既定値にすることができます:
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
